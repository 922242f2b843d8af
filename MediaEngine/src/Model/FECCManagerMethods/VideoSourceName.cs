/*
 * Request payload asking for the name of one byte-identified video source on a call.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.FECCManagerMethods
{
    [RmepPayload(request = "IFECCManager_VideoSourceName")]
    public struct VideoSourceName
    {
        public string CallID;
        public byte VideoSourceID;
    }
}
