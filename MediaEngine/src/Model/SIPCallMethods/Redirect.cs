using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallMethods
{
    /// <summary>
    /// Redirects an incoming SIP call to targetURL with the given SIP status number.
    /// </summary>
    [RmepPayload(request = "ISIPCall_Redirect")]
    public struct Redirect
    {
        public string CallID;
        public int sipResultCode;
        public string targetURL;
    }
}
