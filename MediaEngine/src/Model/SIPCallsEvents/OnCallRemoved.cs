using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallsEvents
{
    /// <summary>
    /// Notification that names only the CallID of the removed SIP call.
    /// </summary>
    [RmepPayload(notify = "ISIPCallsEvents_OnCallRemoved")]
    public struct OnCallRemoved
    {
        public string call_CallID;
    }
}
