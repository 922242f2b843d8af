/*
 * Notification payload holding a session call ID, a response ID, the request text and the response
 * text.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionEvents
{
    [RmepPayload(notify = "ICSTASessionEvents_OnIncomingResponse")]
    public struct OnIncomingResponse
    {
        public string session_CallID;
        public int responseID;
        public string request;
        public string sResponse;
    }
}
