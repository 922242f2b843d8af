/*
 * Notification payload naming a conference and a participant URI, with the participant's new media
 * state and a participant reason code.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceEvents
{
    [RmepPayload(notify = "IConferenceEvents_OnParticipantMediaStateChanged")]
    public struct OnParticipantMediaStateChanged
    {
        public string conference_ID;
        public string participant_URI;
        public DVParticipantMediaState newState;
        public DVParticipantReasonCode reasonCode;
    }
}
