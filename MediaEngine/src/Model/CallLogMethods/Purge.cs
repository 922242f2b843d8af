using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallLogMethods
{
    /// <summary>
    /// Deletes all call log entries.
    /// </summary>
    [RmepPayload(request = "ICallLog_Purge")]
    public struct Purge
    {
    }
}
