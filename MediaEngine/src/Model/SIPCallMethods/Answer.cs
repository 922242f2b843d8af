using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallMethods
{
    /// <summary>
    /// Answers an incoming SIP call with the given SDP.
    /// </summary>
    [RmepPayload(request = "ISIPCall_Answer")]
    public struct Answer
    {
        public string CallID;
        public string sdp;
    }
}
