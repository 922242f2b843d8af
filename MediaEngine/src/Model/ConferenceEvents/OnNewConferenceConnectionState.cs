/*
 * Notification payload giving a conference ID with its new connection state and the reason code
 * for it.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceEvents
{
    [RmepPayload(notify = "IConferenceEvents_OnNewConferenceConnectionState")]
    public struct OnNewConferenceConnectionState
    {
        public string conference_ID;
        public DVConferenceConnectionState newState;
        public DVConferenceConnectionReasonCode reasonCode;
    }
}
