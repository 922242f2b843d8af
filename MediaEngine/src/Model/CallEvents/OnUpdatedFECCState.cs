/*
 * Notification payload that names only the call whose FECC state changed.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallEvents
{
    [RmepPayload(notify = "ICallEvents_OnUpdatedFECCState")]
    public struct OnUpdatedFECCState
    {
        public string call_CallID;
    }
}
