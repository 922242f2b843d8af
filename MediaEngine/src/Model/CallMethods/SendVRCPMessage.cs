/*
 * Request payload carrying a VRCP message string to send on a call.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_SendVRCPMessage")]
    public struct SendVRCPMessage
    {
        public string CallID;
        public string message;
    }
}
