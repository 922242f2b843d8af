/*
 * Bypass states numbered 0 to 3; value 3 separates not bypassing because of an address mismatch.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_BYPASS_STATE")]
    public enum MM_EX_BYPASS_STATE
    {
        MM_EX_BS_UNKNOWN,
        MM_EX_BS_BYPASSING,
        MM_EX_BS_NOT_BYPASSING,
        MM_EX_BS_NOT_BYPASSING_ADDR_MISMATCH,
    }
}
