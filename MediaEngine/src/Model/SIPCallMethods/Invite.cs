using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallMethods
{
    /// <summary>
    /// Sends the initial INVITE with the given SDP offer.
    /// </summary>
    [RmepPayload(request = "ISIPCall_Invite")]
    public struct Invite
    {
        public string CallID;
        public string sdp;
    }
}
