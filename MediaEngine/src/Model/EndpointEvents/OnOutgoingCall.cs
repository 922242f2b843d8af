/*
 * Notification payload for an outgoing call, giving its call ID and a CallInfo object.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnOutgoingCall")]
    public class OnOutgoingCall
    {
        public string call_CallID;
        public CallInfo callInfo;
    }
}
