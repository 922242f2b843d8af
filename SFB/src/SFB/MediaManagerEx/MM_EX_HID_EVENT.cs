/*
 * HID events numbered from 0 (none); members 1 to 9 line up with MM_EX_HID_INPUT_BUTTON by name
 * and value, and dialpad at 10 has no button counterpart.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_HID_EVENT")]
    public enum MM_EX_HID_EVENT
    {
        MM_EX_HID_EVENT_NONE,
        MM_EX_HID_EVENT_HOOK,
        MM_EX_HID_EVENT_FLASH,
        MM_EX_HID_EVENT_SPEAKER,
        MM_EX_HID_EVENT_MUTE,
        MM_EX_HID_EVENT_SEND,
        MM_EX_HID_EVENT_REDIAL,
        MM_EX_HID_EVENT_DELETE,
        MM_EX_HID_EVENT_SPEEDDIAL,
        MM_EX_HID_EVENT_VOICEMAIL,
        MM_EX_HID_EVENT_DIALPAD,
    }
}
