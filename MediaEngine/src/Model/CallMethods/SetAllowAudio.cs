/*
 * Request payload setting a call's AllowAudio flag; the RMEP name lacks the Set prefix.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_AllowAudio")]
    public struct SetAllowAudio
    {
        public string CallID;
        public bool AllowAudio;
    }
}
