/*
 * Reply to ICallLog_Query holding the matching entries as a CallInfo list.
 */
using System.Collections.Generic;
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallLogMethods
{
    [RmepPayload(reply = "ICallLog_Query")]
    public struct QueryReply
    {
        public List<CallInfo> Query;
    }
}
