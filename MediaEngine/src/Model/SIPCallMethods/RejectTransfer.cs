/*
 * Request declining the transfer offered on the SIP call CallID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallMethods
{
    [RmepPayload(request = "ISIPCall_RejectTransfer")]
    public struct RejectTransfer
    {
        public string CallID;
    }
}
