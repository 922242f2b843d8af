/*
 * Request payload asking which FECC video source IDs the call named by CallID has.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.FECCManagerMethods
{
    [RmepPayload(request = "IFECCManager_GetVideoSourceIDs")]
    public struct GetVideoSourceIDs
    {
        public string CallID;
    }
}
