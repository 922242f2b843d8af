using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallMethods
{
    /// <summary>
    /// Blind transfer of the SIP call to targetURL.
    /// </summary>
    [RmepPayload(request = "ISIPCall_Transfer")]
    public struct Transfer
    {
        public string CallID;
        public string targetURL;
        public string targetDisplayName;
    }
}
