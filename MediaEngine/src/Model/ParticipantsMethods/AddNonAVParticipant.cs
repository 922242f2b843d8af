using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ParticipantsMethods
{
    /// <summary>
    /// Adds a participant that receives no audio or video.
    /// </summary>
    [RmepPayload(request = "IParticipants_AddNonAVParticipant")]
    public struct AddNonAVParticipant
    {
        public string uri;
    }
}
