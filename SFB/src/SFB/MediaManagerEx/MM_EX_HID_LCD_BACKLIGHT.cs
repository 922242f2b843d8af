/*
 * LCD backlight states: off 0, on 1, unknown 2, so zero means off rather than unknown.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_HID_LCD_BACKLIGHT")]
    public enum MM_EX_HID_LCD_BACKLIGHT
    {
        MM_EX_HID_LCD_BACKLIGHT_OFF,
        MM_EX_HID_LCD_BACKLIGHT_ON,
        MM_EX_HID_LCD_BACKLIGHT_UNKNOWN,
    }
}
