/*
 * Request payload setting a call's default FECC video source ID, given as a byte.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.FECCManagerMethods
{
    [RmepPayload(request = "IFECCManager_DefaultVideoSourceID")]
    public struct SetDefaultVideoSourceID
    {
        public string CallID;
        public byte DefaultVideoSourceID;
    }
}
