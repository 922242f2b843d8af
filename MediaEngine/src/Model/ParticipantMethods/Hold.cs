using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ParticipantMethods
{
    /// <summary>
    /// Places the participant on hold. The participant is addressed by URI.
    /// </summary>
    [RmepPayload(request = "IParticipant_Hold")]
    public struct Hold
    {
        public string URI;
    }
}
