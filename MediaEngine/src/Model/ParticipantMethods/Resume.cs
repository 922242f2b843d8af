using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ParticipantMethods
{
    /// <summary>
    /// Resumes the participant. The participant is addressed by URI.
    /// </summary>
    [RmepPayload(request = "IParticipant_Resume")]
    public struct Resume
    {
        public string URI;
    }
}
