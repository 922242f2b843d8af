/*
 * Bandwidth management policy values 0 to 2: off, on, or on in report mode.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_BANDWIDTH_MANAGEMENT_POLICY")]
    public enum MM_EX_BANDWIDTH_MANAGEMENT_POLICY
    {
        MM_EX_BMP_OFF,
        MM_EX_BMP_ON,
        MM_EX_BMP_ON_REPORT_MODE,
    }
}
