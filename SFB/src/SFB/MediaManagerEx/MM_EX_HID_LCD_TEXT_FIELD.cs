/*
 * LCD text field identifiers numbered from 0 (none): local user name and status, date, time,
 * number, the other party's name, number and title, call status, subject, duration, and
 * conversation ID at 12.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD")]
    public enum MM_EX_HID_LCD_TEXT_FIELD
    {
        MM_EX_HID_LCD_TEXT_FIELD_NONE,
        MM_EX_HID_LCD_TEXT_FIELD_LOCAL_USERNAME,
        MM_EX_HID_LCD_TEXT_FIELD_LOCAL_USERSTATUS,
        MM_EX_HID_LCD_TEXT_FIELD_DATE,
        MM_EX_HID_LCD_TEXT_FIELD_TIME,
        MM_EX_HID_LCD_TEXT_FIELD_NUMBER,
        MM_EX_HID_LCD_TEXT_FIELD_OTHER_PARTY_NAME,
        MM_EX_HID_LCD_TEXT_FIELD_OTHER_PARTY_NUMBER,
        MM_EX_HID_LCD_TEXT_FIELD_OTHER_PARTY_TITLE,
        MM_EX_HID_LCD_TEXT_FIELD_CALL_STATUS,
        MM_EX_HID_LCD_TEXT_FIELD_SUBJECT,
        MM_EX_HID_LCD_TEXT_FIELD_DURATION,
        MM_EX_HID_LCD_TEXT_FIELD_CONVERSATION_ID,
    }
}
