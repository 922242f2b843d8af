/*
 * Notification payload for an incoming call: its call ID, a conference ID, the ID of a call to be
 * replaced, and the call info.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnIncomingCall")]
    public class OnIncomingCall
    {
        public string call_CallID;
        public string conference_ID;
        public string callToBeReplaced_CallID;
        public CallInfo callInfo;
    }
}
