/*
 * Network interface types as powers of two from 1 to 16, so values combine bitwise without
 * overlap; 0 is not a member.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_INTERFACE_TYPE")]
    public enum MM_EX_INTERFACE_TYPE
    {
        MM_EX_IT_ETHERNET = 1,
        MM_EX_IT_WLAN = 2,
        MM_EX_IT_WWAN = 4,
        MM_EX_IT_PPP = 8,
        MM_EX_IT_TUNNEL = 16,
    }
}
