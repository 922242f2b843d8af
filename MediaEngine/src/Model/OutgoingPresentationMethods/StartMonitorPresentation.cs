using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.OutgoingPresentationMethods
{
    /// <summary>
    /// Shares the monitor numbered nMonitor in the call that CallID names.
    /// </summary>
    [RmepPayload(request = "IOutgoingPresentation_StartMonitorPresentation")]
    public struct StartMonitorPresentation
    {
        public string CallID;
        public int nMonitor;
    }
}
