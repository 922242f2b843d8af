using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallMethods
{
    /// <summary>
    /// Accepts a received re-INVITE with the given SDP answer.
    /// </summary>
    [RmepPayload(request = "ISIPCall_AcceptReinvite")]
    public struct AcceptReinvite
    {
        public string CallID;
        public string sdp;
    }
}
