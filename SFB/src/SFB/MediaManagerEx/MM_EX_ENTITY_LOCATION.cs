/*
 * Where an entity sits on the network: unspecified 0, internet 1, intranet 2.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_ENTITY_LOCATION")]
    public enum MM_EX_ENTITY_LOCATION
    {
        MM_EX_EL_UNSPECIFIED,
        MM_EX_EL_INTERNET,
        MM_EX_EL_INTRANET,
    }
}
