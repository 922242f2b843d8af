/*
 * Notification payload holding a CSTA session's call ID, its new state and a reason code.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionEvents
{
    [RmepPayload(notify = "ICSTASessionEvents_OnCSTASessionState")]
    public struct OnCSTASessionState
    {
        public string session_CallID;
        public CSTASessionState newState;
        public DVCSTAReasonCode reasonCode;
    }
}
