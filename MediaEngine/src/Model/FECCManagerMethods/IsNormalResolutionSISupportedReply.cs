/*
 * Reply to IsNormalResolutionSISupported carrying the answer as a single bool.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.FECCManagerMethods
{
    [RmepPayload(reply = "IFECCManager_IsNormalResolutionSISupported")]
    public struct IsNormalResolutionSISupportedReply
    {
        public bool IsNormalResolutionSISupported;
    }
}
