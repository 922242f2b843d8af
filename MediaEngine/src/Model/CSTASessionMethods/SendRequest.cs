/*
 * Request payload carrying a session CallID and the request text to send.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionMethods
{
    [RmepPayload(request = "ICSTASession_SendRequest")]
    public struct SendRequest
    {
        public string CallID;
        public string request;
    }
}
