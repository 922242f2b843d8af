/*
 * ICE server locations: unknown 0, internet 1, intranet 2, the same numbering as
 * MM_EX_ENTITY_LOCATION.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_ICE_SERVER_LOCATION")]
    public enum MM_EX_ICE_SERVER_LOCATION
    {
        MM_EX_ICESERVERLOCATION_UNKNOWN,
        MM_EX_ICESERVERLOCATION_INTERNET,
        MM_EX_ICESERVERLOCATION_INTRANET,
    }
}
