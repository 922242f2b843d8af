/*
 * ICE versions: unknown 0, version 19 is 1, version 6 is 2; UDP is set explicitly to 4, leaving 3
 * unused.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_ICE_VERSION")]
    public enum MM_EX_ICE_VERSION
    {
        MM_EX_ICE_UNKNOWN,
        MM_EX_ICE_VERSION_19,
        MM_EX_ICE_VERSION_6,
        MM_EX_ICE_UDP = 4,
    }
}
