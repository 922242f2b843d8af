/*
 * Request payload transferring one call to the peer call named by peerCall_CallID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_TransferToPeer")]
    public struct TransferToPeer
    {
        public string CallID;
        public string peerCall_CallID;
    }
}
