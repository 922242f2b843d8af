/*
 * Reply to DualTransfer under the same RMEP name, returning a CallID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(reply = "ICall_DualTransfer")]
    public struct DualTransferReply
    {
        public string CallID;
    }
}
