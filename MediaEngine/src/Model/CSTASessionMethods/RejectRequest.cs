/*
 * Request payload naming a session, a request ID to reject, and a SIP result code.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionMethods
{
    [RmepPayload(request = "ICSTASession_RejectRequest")]
    public struct RejectRequest
    {
        public string CallID;
        public int requestID;
        public int SIPResultCode;
    }
}
