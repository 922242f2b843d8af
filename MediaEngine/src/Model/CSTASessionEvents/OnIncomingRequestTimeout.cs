/*
 * Timeout notification payload with the same three fields as the incoming-request notification:
 * session call ID, request ID and request text.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionEvents
{
    [RmepPayload(notify = "ICSTASessionEvents_OnIncomingRequestTimeout")]
    public struct OnIncomingRequestTimeout
    {
        public string session_CallID;
        public int requestID;
        public string request;
    }
}
