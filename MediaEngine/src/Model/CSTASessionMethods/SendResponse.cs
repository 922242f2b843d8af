/*
 * Request payload naming a session, the request ID being answered and the response text.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionMethods
{
    [RmepPayload(request = "ICSTASession_SendResponse")]
    public struct SendResponse
    {
        public string CallID;
        public int requestID;
        public string response;
    }
}
