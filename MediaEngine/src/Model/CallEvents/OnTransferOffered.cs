/*
 * Notification payload offering a transfer on a call, with the target's URL and display name.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallEvents
{
    [RmepPayload(notify = "ICallEvents_OnTransferOffered")]
    public struct OnTransferOffered
    {
        public string call_CallID;
        public string targetURL;
        public string targetDisplayName;
    }
}
