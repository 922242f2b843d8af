using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallMethods
{
    /// <summary>
    /// Rejects a received re-INVITE with the given SIP response code.
    /// </summary>
    [RmepPayload(request = "ISIPCall_RejectReinvite")]
    public struct RejectReinvite
    {
        public string CallID;
        public int responseCode;
    }
}
