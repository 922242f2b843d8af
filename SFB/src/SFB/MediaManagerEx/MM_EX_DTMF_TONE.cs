/*
 * DTMF tones whose first ten members equal their digit; star, pound, A to D and flash follow as 10
 * to 16.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_DTMF_TONE")]
    public enum MM_EX_DTMF_TONE
    {
        MM_EX_DTMF_TONE_0,
        MM_EX_DTMF_TONE_1,
        MM_EX_DTMF_TONE_2,
        MM_EX_DTMF_TONE_3,
        MM_EX_DTMF_TONE_4,
        MM_EX_DTMF_TONE_5,
        MM_EX_DTMF_TONE_6,
        MM_EX_DTMF_TONE_7,
        MM_EX_DTMF_TONE_8,
        MM_EX_DTMF_TONE_9,
        /// <summary>
        /// Only digits map by a plain cast; the other keys need an explicit mapping.
        /// </summary>
        MM_EX_DTMF_TONE_STAR,
        MM_EX_DTMF_TONE_POUND,
        MM_EX_DTMF_TONE_A,
        MM_EX_DTMF_TONE_B,
        MM_EX_DTMF_TONE_C,
        MM_EX_DTMF_TONE_D,
        MM_EX_DTMF_TONE_FLASH,
    }
}
