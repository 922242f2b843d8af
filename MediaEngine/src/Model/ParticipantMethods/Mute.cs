using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ParticipantMethods
{
    /// <summary>
    /// Mutes the participant. The participant is addressed by URI.
    /// </summary>
    [RmepPayload(request = "IParticipant_Mute")]
    public struct Mute
    {
        public string URI;
    }
}
