/*
 * Notification payload carrying refreshed call info for the call named by call_CallID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallEvents
{
    [RmepPayload(notify = "ICallEvents_OnUpdatedInfo")]
    public struct OnUpdatedInfo
    {
        public string call_CallID;
        public CallInfo callInfo;
    }
}
