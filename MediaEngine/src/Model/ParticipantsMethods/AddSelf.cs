using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ParticipantsMethods
{
    /// <summary>
    /// Adds the local participant into the conference call.
    /// </summary>
    [RmepPayload(request = "IParticipants_AddSelf")]
    public struct AddSelf
    {
    }
}
