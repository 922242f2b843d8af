/*
 * Channel lifecycle states in numeric order: created 0, ready 1, connected 2.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_CHANNEL_STATE")]
    public enum MM_EX_CHANNEL_STATE
    {
        MM_EX_CS_CREATED,
        MM_EX_CS_READY,
        MM_EX_CS_CONNECTED,
    }
}
