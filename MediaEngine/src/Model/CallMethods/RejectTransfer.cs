/*
 * Request payload naming by CallID the call whose transfer is rejected.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_RejectTransfer")]
    public struct RejectTransfer
    {
        public string CallID;
    }
}
