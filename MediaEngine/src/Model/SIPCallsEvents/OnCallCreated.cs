using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallsEvents
{
    /// <summary>
    /// Notification carrying the full attributes of a newly created SIP call.
    /// </summary>
    [RmepPayload(notify = "ISIPCallsEvents_OnCallCreated")]
    public struct OnCallCreated
    {
        public SIPCallAttributes call;
    }
}
