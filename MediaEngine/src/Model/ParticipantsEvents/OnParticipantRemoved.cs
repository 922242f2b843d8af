using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ParticipantsEvents
{
    /// <summary>
    /// Names the removed participant by URI within the conference.
    /// </summary>
    [RmepPayload(notify = "IParticipantsEvents_OnParticipantRemoved")]
    public struct OnParticipantRemoved
    {
        public string conference_ID;
        public string participant_URI;
    }
}
