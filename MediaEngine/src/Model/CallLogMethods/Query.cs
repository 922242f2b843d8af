/*
 * Request payload querying the call log with a filter and a sort order.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallLogMethods
{
    [RmepPayload(request = "ICallLog_Query")]
    public struct Query
    {
        public DVCallLogFilter filter;
        public DVCallLogSortOrder sortOrder;
    }
}
