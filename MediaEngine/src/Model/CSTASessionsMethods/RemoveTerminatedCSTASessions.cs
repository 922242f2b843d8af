using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionsMethods
{
    /// <summary>
    /// Removes terminated CSTA sessions; OnCSTASessionRemoved follows for each one.
    /// </summary>
    [RmepPayload(request = "ICSTASessions_RemoveTerminatedCSTASessions")]
    public struct RemoveTerminatedCSTASessions
    {
    }
}
