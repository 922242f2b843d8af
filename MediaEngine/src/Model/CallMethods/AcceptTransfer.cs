/*
 * Request payload naming by CallID the call whose offered transfer is accepted.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_AcceptTransfer")]
    public struct AcceptTransfer
    {
        public string CallID;
    }
}
