/*
 * Notification payload for an outgoing SIP call, giving its call ID and a CallInfo object.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnOutgoingSIPCall")]
    public class OnOutgoingSIPCall
    {
        public string call_CallID;
        public CallInfo callInfo;
    }
}
