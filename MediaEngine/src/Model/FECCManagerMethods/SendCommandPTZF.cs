/*
 * Request payload sending one PTZF command byte on a call, together with an integer timeOut.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.FECCManagerMethods
{
    [RmepPayload(request = "IFECCManager_SendCommandPTZF")]
    public struct SendCommandPTZF
    {
        public string CallID;
        public byte command;
        public int timeOut;
    }
}
