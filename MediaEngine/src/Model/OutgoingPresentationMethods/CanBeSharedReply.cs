/*
 * Reply payload for the CanBeShared request; CanBeShared holds the engine's answer.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.OutgoingPresentationMethods
{
    [RmepPayload(reply = "IOutgoingPresentation_CanBeShared")]
    public struct CanBeSharedReply
    {
        public bool CanBeShared;
    }
}
