/*
 * Request payload selecting a video source on a call by its byte ID, with the FECC video mode to
 * use.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.FECCManagerMethods
{
    [RmepPayload(request = "IFECCManager_SendCommandSelectVideoSource")]
    public struct SendCommandSelectVideoSource
    {
        public string CallID;
        public byte VideoSourceID;
        public DVFECCVideoMode mode;
    }
}
