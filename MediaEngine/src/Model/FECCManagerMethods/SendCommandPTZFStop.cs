/*
 * Request payload stopping a PTZF command byte on a call, with the same fields as the start
 * request.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.FECCManagerMethods
{
    [RmepPayload(request = "IFECCManager_SendCommandPTZFStop")]
    public struct SendCommandPTZFStop
    {
        public string CallID;
        public byte command;
    }
}
