using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ParticipantsMethods
{
    /// <summary>
    /// Adds the participant with the given uri.
    /// </summary>
    [RmepPayload(request = "IParticipants_AddParticipant")]
    public struct AddParticipant
    {
        public string uri;
    }
}
