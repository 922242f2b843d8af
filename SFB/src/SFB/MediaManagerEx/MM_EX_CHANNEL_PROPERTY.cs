/*
 * Channel property identifiers covering info, pause state, maximum video resolution, crop type,
 * subscription mode and video source ID. Each value is explicit, so reordering members changes
 * nothing.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_CHANNEL_PROPERTY")]
    public enum MM_EX_CHANNEL_PROPERTY
    {
        MM_EX_CHANNEL_PROPERTY_INFO = 0x00051401,
        MM_EX_CHANNEL_PROPERTY_STREAM_PAUSED = 0x00050802,
        MM_EX_CHANNEL_PROPERTY_VIDEO_MAX_RESOLUTION = 0x00051003,
        MM_EX_CHANNEL_PROPERTY_VIDEO_CROP_TYPE = 0x00051004,
        MM_EX_CHANNEL_PROPERTY_VIDEO_SUBSCRIPTION_MODE = 0x00051005,
        MM_EX_CHANNEL_PROPERTY_VIDEO_SOURCE_ID = 0x00050C06,
    }
}
