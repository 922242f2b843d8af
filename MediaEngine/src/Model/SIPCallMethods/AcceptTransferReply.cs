/*
 * Reply to ISIPCall_AcceptTransfer, carrying a CallID back to the requester.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallMethods
{
    [RmepPayload(reply = "ISIPCall_AcceptTransfer")]
    public struct AcceptTransferReply
    {
        public string CallID;
    }
}
