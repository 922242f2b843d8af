/*
 * Request payload asking whether double-resolution SI is supported for one byte-identified video
 * source on a call.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.FECCManagerMethods
{
    [RmepPayload(request = "IFECCManager_IsDoubleResolutionSISupported")]
    public struct IsDoubleResolutionSISupported
    {
        public string CallID;
        public byte VideoSourceID;
    }
}
