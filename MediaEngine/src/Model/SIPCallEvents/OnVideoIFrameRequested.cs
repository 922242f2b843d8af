using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallEvents
{
    /// <summary>
    /// The remote side asks for a video I-frame; only the CallID is carried.
    /// </summary>
    [RmepPayload(notify = "ISIPCallEvents_OnVideoIFrameRequested")]
    public struct OnVideoIFrameRequested
    {
        public string call_CallID;
    }
}
