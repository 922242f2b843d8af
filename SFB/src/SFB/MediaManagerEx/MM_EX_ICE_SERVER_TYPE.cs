/*
 * ICE server types with explicit values 4, 5 and 8; 0 is not a member.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_ICE_SERVER_TYPE")]
    public enum MM_EX_ICE_SERVER_TYPE
    {
        MM_EX_ICESERVER_TURNUDP = 4,
        MM_EX_ICESERVER_TURNTCP = 5,
        MM_EX_ICESERVER_HTTPPROXY = 8,
    }
}
