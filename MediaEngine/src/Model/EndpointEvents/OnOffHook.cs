/*
 * Notification payload for an off-hook event, carrying the dial string as its only field.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnOffHook")]
    public class OnOffHook
    {
        public string dialString;
    }
}
