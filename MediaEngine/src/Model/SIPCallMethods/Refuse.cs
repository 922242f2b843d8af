using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallMethods
{
    /// <summary>
    /// Declines an incoming SIP call with the given SIP response code.
    /// </summary>
    [RmepPayload(request = "ISIPCall_Refuse")]
    public struct Refuse
    {
        public string CallID;
        public int responseCode;
    }
}
