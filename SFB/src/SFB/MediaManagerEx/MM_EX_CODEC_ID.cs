/*
 * Codec identifiers numbered implicitly from 0 (unknown), so order fixes every value; for example
 * H264 is 16 and DATA 17.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_CODEC_ID")]
    public enum MM_EX_CODEC_ID
    {
        MM_EX_CODEC_UNKNOWN,
        MM_EX_CODEC_PCM8KHZ,
        MM_EX_CODEC_PCM16KHZ,
        MM_EX_CODEC_G711ALAW,
        MM_EX_CODEC_G711MULAW,
        MM_EX_CODEC_MSRTAUDIO8KHZ,
        MM_EX_CODEC_MSRTAUDIO16KHZ,
        MM_EX_CODEC_SIREN,
        MM_EX_CODEC_G7221,
        MM_EX_CODEC_G726,
        MM_EX_CODEC_L16,
        MM_EX_CODEC_G722,
        MM_EX_CODEC_G722_2,
        MM_EX_CODEC_I420,
        MM_EX_CODEC_RGB24,
        MM_EX_CODEC_RTVIDEO,
        MM_EX_CODEC_H264,
        MM_EX_CODEC_DATA,
        /// <summary>
        /// Audio codecs are not one contiguous range: the SILK entries come after the video and
        /// data ones, at 18 and 19.
        /// </summary>
        MM_EX_CODEC_SILK_WIDE,
        MM_EX_CODEC_SILK_NARROW,
    }
}
