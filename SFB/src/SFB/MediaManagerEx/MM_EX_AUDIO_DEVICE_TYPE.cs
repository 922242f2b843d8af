/*
 * Audio device categories numbered implicitly from 0 (unknown) upward, so member order fixes each
 * value.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_AUDIO_DEVICE_TYPE")]
    public enum MM_EX_AUDIO_DEVICE_TYPE
    {
        MM_EX_ADT_UNKNOWN,
        MM_EX_ADT_REMOTE_NETWORK_DEVICE,
        MM_EX_ADT_SPEAKERS,
        MM_EX_ADT_LINELEVEL,
        MM_EX_ADT_HEADPHONES,
        MM_EX_ADT_MICROPHONE,
        MM_EX_ADT_HEADSET,
        MM_EX_ADT_HANDSET,
        MM_EX_ADT_UNKNOWN_DIGITAL_PASSTHROUGH,
        MM_EX_ADT_SPDIF,
        MM_EX_ADT_DIGITAL_AUDIO_DISPLAY_DEVICE,
        /// <summary>
        /// Speakerphone is last, at 11; inserting a member earlier would shift the values after it.
        /// </summary>
        MM_EX_ADT_SPEAKERPHONE,
    }
}
