using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.OutgoingPresentationMethods
{
    /// <summary>
    /// Separate request from StartMonitorPresentation with the same nMonitor argument.
    /// </summary>
    [RmepPayload(request = "IOutgoingPresentation_ContinueMonitorPresentation")]
    public struct ContinueMonitorPresentation
    {
        public string CallID;
        public int nMonitor;
    }
}
