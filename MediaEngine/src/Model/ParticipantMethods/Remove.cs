using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ParticipantMethods
{
    /// <summary>
    /// Removes the participant from the conference. The participant is addressed by URI.
    /// </summary>
    [RmepPayload(request = "IParticipant_Remove")]
    public struct Remove
    {
        public string URI;
    }
}
