/*
 * HID LEDs numbered 0 (none) to 8 (hold); values are sequential, not bit flags, so one member
 * names one LED.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_HID_LED")]
    public enum MM_EX_HID_LED
    {
        MM_EX_HID_LED_NONE,
        MM_EX_HID_LED_ACTIVE_CALL,
        MM_EX_HID_LED_RING,
        MM_EX_HID_LED_SPEAKER,
        MM_EX_HID_LED_MUTE,
        MM_EX_HID_LED_VOICEMAIL,
        MM_EX_HID_LED_CALLFORWARDING,
        MM_EX_HID_LED_PRESENCE,
        MM_EX_HID_LED_HOLD,
    }
}
