/*
 * Media direction: none 0, send 1, receive 2, bidirectional 3, which equals send OR receive.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_MEDIA_CONFIG")]
    public enum MM_EX_MEDIA_CONFIG
    {
        MM_EX_MC_NO_ACTIVE_MEDIA,
        MM_EX_MC_SEND_TO_PEER,
        MM_EX_MC_RECEIVE_FROM_PEER,
        MM_EX_MC_BIDIRECTIONAL,
    }
}
