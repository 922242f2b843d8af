using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallMethods
{
    /// <summary>
    /// Ends a SIP call; separate from CallMethods.Hangup.
    /// </summary>
    [RmepPayload(request = "ISIPCall_Hangup")]
    public struct Hangup
    {
        public string CallID;
    }
}
