/*
 * Extended media types, each with an explicit value: none is 0, the others fixed hex constants, so
 * member order does not affect them.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_EXTENDED_MEDIA_TYPE")]
    public enum MM_EX_EXTENDED_MEDIA_TYPE
    {
        MM_EX_EMT_NONE = 0,
        MM_EX_EMT_AUDIO = 0x00010000,
        MM_EX_EMT_MAINVIDEO = 0x00020000,
        MM_EX_EMT_PANOVIDEO = 0x00020101,
        MM_EX_EMT_APPLICATION_SHARING_VIDEO = 0x00020202,
        MM_EX_EMT_DATA = 0x00040000,
        MM_EX_EMT_MESSAGE = 0x00080000,
        MM_EX_EMT_APPLICATION_SHARING = 0x00100000,
    }
}
