/*
 * Same shape as the media-state notification, but newState is a participant state rather than a
 * media state.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceEvents
{
    [RmepPayload(notify = "IConferenceEvents_OnParticipantStateChanged")]
    public struct OnParticipantStateChanged
    {
        public string conference_ID;
        public string participant_URI;
        public DVParticipantState newState;
        public DVParticipantReasonCode reasonCode;
    }
}
