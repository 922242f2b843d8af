/*
 * Request payload setting the number of presets for a call as a byte, so at most 255.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.FECCManagerMethods
{
    [RmepPayload(request = "IFECCManager_PresetsNum")]
    public struct SetPresetsNum
    {
        public string CallID;
        public byte PresetsNum;
    }
}
