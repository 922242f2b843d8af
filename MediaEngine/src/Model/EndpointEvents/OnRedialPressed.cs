/*
 * Notification payload for the redial event; it declares no fields.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnRedialPressed")]
    public class OnRedialPressed
    {
    }
}
