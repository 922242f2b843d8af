using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallsMethods
{
    /// <summary>
    /// Removes terminated calls; OnCallRemoved follows for each one.
    /// </summary>
    [RmepPayload(request = "ICalls_RemoveTerminatedCalls")]
    public struct RemoveTerminatedCalls
    {
    }
}
