/*
 * Notification payload holding a session call ID, an incoming request's ID and its text.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionEvents
{
    [RmepPayload(notify = "ICSTASessionEvents_OnIncomingRequest")]
    public struct OnIncomingRequest
    {
        public string session_CallID;
        public int requestID;
        public string request;
    }
}
