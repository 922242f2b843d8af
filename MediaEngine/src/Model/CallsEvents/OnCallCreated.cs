/*
 * Notification payload wrapping the attributes of a newly created call.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallsEvents
{
    [RmepPayload(notify = "ICallsEvents_OnCallCreated")]
    public struct OnCallCreated
    {
        public CallAttributes call;
    }
}
