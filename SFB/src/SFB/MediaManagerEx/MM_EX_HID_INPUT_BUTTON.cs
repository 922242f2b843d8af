/*
 * HID input buttons numbered 0 (none) to 9 (voicemail), in the same order and values as the
 * matching MM_EX_HID_EVENT members, so a button casts to its event.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_HID_INPUT_BUTTON")]
    public enum MM_EX_HID_INPUT_BUTTON
    {
        MM_EX_HID_INPUT_BUTTON_NONE,
        MM_EX_HID_INPUT_BUTTON_HOOK,
        MM_EX_HID_INPUT_BUTTON_FLASH,
        MM_EX_HID_INPUT_BUTTON_SPEAKER,
        MM_EX_HID_INPUT_BUTTON_MUTE,
        MM_EX_HID_INPUT_BUTTON_SEND,
        MM_EX_HID_INPUT_BUTTON_REDIAL,
        MM_EX_HID_INPUT_BUTTON_DELETE,
        MM_EX_HID_INPUT_BUTTON_SPEEDDIAL,
        MM_EX_HID_INPUT_BUTTON_VOICEMAIL,
    }
}
