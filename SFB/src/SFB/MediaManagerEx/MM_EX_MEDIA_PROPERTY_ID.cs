using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_MEDIA_PROPERTY_ID")]
    public enum MM_EX_MEDIA_PROPERTY_ID
    {
        /// <summary>
        /// Ids of the properties that event data carries, laid out like the other property ids:
        /// the high word 0x0006 marks a media property, the byte 0x08 a bool and 0x0C an int.
        /// </summary>
        MM_EX_MEDIA_PROPERTY_ID_HID_HOOKSWITCH_STATUS = 0x00060801,
        MM_EX_MEDIA_PROPERTY_ID_HID_DIAL_DIGIT = 0x00060C02,
    }
}
