/*
 * Request payload transferring the call named by CallID to a target URL with a display name.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_Transfer")]
    public struct Transfer
    {
        public string CallID;
        public string targetURL;
        public string targetDisplayName;
    }
}
