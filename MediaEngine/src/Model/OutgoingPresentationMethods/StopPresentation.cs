using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.OutgoingPresentationMethods
{
    /// <summary>
    /// Stops the outgoing presentation; distinct from IncomingPresentationMethods.StopPresentation.
    /// </summary>
    [RmepPayload(request = "IOutgoingPresentation_StopPresentation")]
    public struct StopPresentation
    {
        public string CallID;
    }
}
