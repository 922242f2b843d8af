/*
 * Why a device changed: by the user (0), by the system (1) or through device failure (2).
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_DEVICE_CHANGE_REASON")]
    public enum MM_EX_DEVICE_CHANGE_REASON
    {
        MM_EX_DCR_USER_INITIATED,
        MM_EX_DCR_SYSTEM_INITIATED,
        MM_EX_DCR_DEVICE_FAILURE,
    }
}
