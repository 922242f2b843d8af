using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ParticipantMethods
{
    /// <summary>
    /// Ends the participant's call. The participant is addressed by URI.
    /// </summary>
    [RmepPayload(request = "IParticipant_Hangup")]
    public struct Hangup
    {
        public string URI;
    }
}
