using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ParticipantsMethods
{
    /// <summary>
    /// Adds a participant that dials in to the conference.
    /// </summary>
    [RmepPayload(request = "IParticipants_AddDialInParticipant")]
    public struct AddDialInParticipant
    {
        public string uri;
    }
}
