/*
 * Notification payload for an incoming CSTA session, identified only by its call ID string.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnIncomingCSTASession")]
    public class OnIncomingCSTASession
    {
        public string cstaSession_CallID;
    }
}
