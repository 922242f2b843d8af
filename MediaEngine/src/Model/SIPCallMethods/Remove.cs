using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallMethods
{
    /// <summary>
    /// Removes the SIP call object; OnCallRemoved follows the removal.
    /// </summary>
    [RmepPayload(request = "ISIPCall_Remove")]
    public struct Remove
    {
        public string CallID;
    }
}
