/*
 * Reply to AcceptTransfer under the same RMEP name, returning a CallID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(reply = "ICall_AcceptTransfer")]
    public struct AcceptTransferReply
    {
        public string CallID;
    }
}
