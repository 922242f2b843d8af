/*
 * Declares three field-less notification payloads, OnTestEvent1 to OnTestEvent3, each bound to its
 * own notify name.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnTestEvent1")]
    public class OnTestEvent1
    {
    }
}

namespace MediaEngine.Model.EndpointEvents
{
    /// <summary>
    /// Same empty shape as OnTestEvent1; only the notify name differs.
    /// </summary>
    [RmepPayload(notify = "IEndpointEvents_OnTestEvent2")]
    public class OnTestEvent2
    {
    }
}

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnTestEvent3")]
    public class OnTestEvent3
    {
    }
}
