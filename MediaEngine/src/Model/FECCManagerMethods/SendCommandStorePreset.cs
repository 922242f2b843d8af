/*
 * Request payload storing a preset on a call under a byte preset number, so 0 to 255.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.FECCManagerMethods
{
    [RmepPayload(request = "IFECCManager_SendCommandStorePreset")]
    public struct SendCommandStorePreset
    {
        public string CallID;
        public byte presetNumber;
    }
}
