/*
 * Request payload starting a PTZF command, given as one byte, on a call; it carries no timeout.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.FECCManagerMethods
{
    [RmepPayload(request = "IFECCManager_SendCommandPTZFStart")]
    public struct SendCommandPTZFStart
    {
        public string CallID;
        public byte command;
    }
}
