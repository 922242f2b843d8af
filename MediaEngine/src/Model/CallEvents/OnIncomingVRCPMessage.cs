/*
 * Notification payload carrying a VRCP message string received on the call named by call_CallID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallEvents
{
    [RmepPayload(notify = "ICallEvents_OnIncomingVRCPMessage")]
    public struct OnIncomingVRCPMessage
    {
        public string call_CallID;
        public string vrcpMessage;
    }
}
