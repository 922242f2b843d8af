/*
 * Notification payload naming a removed call only by its call ID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallsEvents
{
    [RmepPayload(notify = "ICallsEvents_OnCallRemoved")]
    public struct OnCallRemoved
    {
        public string call_CallID;
    }
}
