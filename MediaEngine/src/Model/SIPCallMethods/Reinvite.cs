using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallMethods
{
    /// <summary>
    /// Sends a re-INVITE with the given SDP offer.
    /// </summary>
    [RmepPayload(request = "ISIPCall_Reinvite")]
    public struct Reinvite
    {
        public string CallID;
        public string sdp;
    }
}
