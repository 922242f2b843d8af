/*
 * Extended features; the single member, send smart crop, has the value 0.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_FEATURE_EX")]
    public enum MM_EX_FEATURE_EX
    {
        MM_EX_FEATURE_SEND_SMART_CROP,
    }
}
