/*
 * Notification payload naming a conference and the URI of the participant who left it.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceEvents
{
    [RmepPayload(notify = "IConferenceEvents_OnParticipantLeaveConference")]
    public struct OnParticipantLeaveConference
    {
        public string conference_ID;
        public string participant_URI;
    }
}
