using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ParticipantsMethods
{
    /// <summary>
    /// Adds the active participant of the call named by call_CallID, then ends that call.
    /// </summary>
    [RmepPayload(request = "IParticipants_AddByTransfer")]
    public struct AddByTransfer
    {
        public string call_CallID;
    }
}
