/*
 * LCD screen choices numbered from 0, where 0 means no change, then idle, active and call stages
 * from ready-to-call through end call at 8.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_HID_LCD_SCREEN_SELECT")]
    public enum MM_EX_HID_LCD_SCREEN_SELECT
    {
        MM_EX_HID_LCD_SCREEN_NOCHANGE,
        MM_EX_HID_LCD_SCREEN_IDLE,
        MM_EX_HID_LCD_SCREEN_ACTIVE,
        MM_EX_HID_LCD_SCREEN_READYTOCALL,
        MM_EX_HID_LCD_SCREEN_OUTGOINGCALL,
        MM_EX_HID_LCD_SCREEN_INCOMINGCALL,
        MM_EX_HID_LCD_SCREEN_INCALL,
        MM_EX_HID_LCD_SCREEN_HOLDCALL,
        MM_EX_HID_LCD_SCREEN_ENDCALL,
    }
}
