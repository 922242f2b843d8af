/*
 * LCD enable states: disable 0, enable 1, unknown 2, so a zero-initialized value means disable.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_HID_LCD_ENABLE_DISPLAY")]
    public enum MM_EX_HID_LCD_ENABLE_DISPLAY
    {
        MM_EX_HID_LCD_ENABLE_DISPLAY_DISABLE,
        MM_EX_HID_LCD_ENABLE_DISPLAY_ENABLE,
        MM_EX_HID_LCD_ENABLE_DISPLAY_UNKNOWN,
    }
}
