/*
 * Request payload naming a call plus the streamId and msi integers for a VSR.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_SendVSR")]
    public struct SendVSR
    {
        public string CallID;
        public int streamId;
        public int msi;
    }
}
