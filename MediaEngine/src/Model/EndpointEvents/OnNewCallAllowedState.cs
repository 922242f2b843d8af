/*
 * Notification payload saying whether new calls are allowed, as a boolean newState with a reason
 * code.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnNewCallAllowedState")]
    public class OnNewCallAllowedState
    {
        public bool newState;
        public DVNewCallAllowedReasonCode reasonCode;
    }
}
