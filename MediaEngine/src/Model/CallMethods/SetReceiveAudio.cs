/*
 * Request payload setting whether the call named by CallID receives audio.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_ReceiveAudio")]
    public struct SetReceiveAudio
    {
        public string CallID;
        public bool ReceiveAudio;
    }
}
