/*
 * Whether to clear the LCD: no clear 0, clear 1, unknown 2; a zero-initialized value means no
 * clear.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_HID_LCD_CLEAR_DISPLAY")]
    public enum MM_EX_HID_LCD_CLEAR_DISPLAY
    {
        MM_EX_HID_LCD_CLEAR_DISPLAY_NOCLEAR,
        MM_EX_HID_LCD_CLEAR_DISPLAY_CLEAR,
        MM_EX_HID_LCD_CLEAR_DISPLAY_UNKNOWN,
    }
}
