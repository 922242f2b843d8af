/*
 * Request payload setting the allowed audio media mode of the call named by CallID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_AllowedAudioMode")]
    public struct SetAllowedAudioMode
    {
        public string CallID;
        public DVMediaMode AllowedAudioMode;
    }
}
