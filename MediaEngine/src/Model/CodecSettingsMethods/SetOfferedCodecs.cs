/*
 * Request payload setting offered codecs, with the audio and video lists each passed as one
 * string.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CodecSettingsMethods
{
    [RmepPayload(request = "ICodecSettings_SetOfferedCodecs")]
    public struct SetOfferedCodecs
    {
        public string audioCodecs;
        public string videoCodecs;
    }
}
