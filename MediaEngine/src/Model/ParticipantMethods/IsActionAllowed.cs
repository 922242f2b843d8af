using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ParticipantMethods
{
    /// <summary>
    /// Asks whether action ac is allowed on the participant named by URI.
    /// </summary>
    [RmepPayload(request = "IParticipant_IsActionAllowed")]
    public struct IsActionAllowed
    {
        public string URI;
        public DVAllowedParticipantAction ac;
    }
}
