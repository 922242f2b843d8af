using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ParticipantMethods
{
    /// <summary>
    /// Unmutes the participant. The participant is addressed by URI.
    /// </summary>
    [RmepPayload(request = "IParticipant_Unmute")]
    public struct Unmute
    {
        public string URI;
    }
}
