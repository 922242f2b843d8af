/*
 * Reply to IParticipant_IsActionAllowed: whether the queried action is allowed.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ParticipantMethods
{
    [RmepPayload(reply = "IParticipant_IsActionAllowed")]
    public struct IsActionAllowedReply
    {
        public bool IsActionAllowed;
    }
}
