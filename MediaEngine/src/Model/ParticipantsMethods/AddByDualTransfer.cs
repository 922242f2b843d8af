using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ParticipantsMethods
{
    /// <summary>
    /// Joins the local participants of this conference to the call named by call_CallID.
    /// </summary>
    [RmepPayload(request = "IParticipants_AddByDualTransfer")]
    public struct AddByDualTransfer
    {
        public string call_CallID;
    }
}
