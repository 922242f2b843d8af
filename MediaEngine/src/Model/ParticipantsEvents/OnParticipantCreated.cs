using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ParticipantsEvents
{
    /// <summary>
    /// Carries the full attributes of the new participant; state and reasonCode take precedence
    /// over those in participant.
    /// </summary>
    [RmepPayload(notify = "IParticipantsEvents_OnParticipantCreated")]
    public struct OnParticipantCreated
    {
        public string conference_ID;
        public ParticipantAttributes participant;
        public DVParticipantState state;
        public DVParticipantReasonCode reasonCode;
    }
}
