/*
 * Request accepting the transfer offered on the SIP call CallID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallMethods
{
    [RmepPayload(request = "ISIPCall_AcceptTransfer")]
    public struct AcceptTransfer
    {
        public string CallID;
    }
}
