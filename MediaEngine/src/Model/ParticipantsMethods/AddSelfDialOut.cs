using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ParticipantsMethods
{
    /// <summary>
    /// Invites the local participant to the conference call by dialling out.
    /// </summary>
    [RmepPayload(request = "IParticipants_AddSelfDialOut")]
    public struct AddSelfDialOut
    {
    }
}
