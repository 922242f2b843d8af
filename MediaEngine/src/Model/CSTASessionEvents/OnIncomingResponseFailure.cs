/*
 * Notification payload naming the session call ID, the ID and text of a failed request, and its
 * SIP result code.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionEvents
{
    [RmepPayload(notify = "ICSTASessionEvents_OnIncomingResponseFailure")]
    public struct OnIncomingResponseFailure
    {
        public string session_CallID;
        public int failedRequestId;
        public string failedRequest;
        public int failedRequestSIPResultCode;
    }
}
