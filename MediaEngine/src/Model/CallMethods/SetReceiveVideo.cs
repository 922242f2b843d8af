/*
 * Request payload setting whether the call named by CallID receives video.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_ReceiveVideo")]
    public struct SetReceiveVideo
    {
        public string CallID;
        public bool ReceiveVideo;
    }
}
