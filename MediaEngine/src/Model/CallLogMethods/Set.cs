/*
 * Request payload setting call-log limits; either nullable field may be null, which is distinct
 * from zero.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallLogMethods
{
    [RmepPayload(request = "ICallLog_Set")]
    public struct Set
    {
        public int? maxEntries;
        public int? maxAge;
    }
}
