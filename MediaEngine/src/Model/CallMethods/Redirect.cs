/*
 * Request payload naming a call, the SIP result code to redirect with and the target URL.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_Redirect")]
    public struct Redirect
    {
        public string CallID;
        public int sipResultCode;
        public string targetURL;
    }
}
