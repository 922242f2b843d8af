/*
 * Bandwidth check outcomes: 0 means no result, 1 insufficient bandwidth, 2 insufficient but marked
 * for retry.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_BANDWIDTH_CHECK_RESULT")]
    public enum MM_EX_BANDWIDTH_CHECK_RESULT
    {
        MM_EX_BCR_NO_RESULT,
        MM_EX_BCR_INSUFFICIENT_BANDWIDTH,
        MM_EX_BCR_INSUFFICIENT_BANDWIDTH_WITH_RETRY,
    }
}
