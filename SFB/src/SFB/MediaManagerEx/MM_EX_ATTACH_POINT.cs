using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    /// <summary>
    /// All enums share one type library GUID; the name string must match the native type name
    /// exactly.
    /// </summary>
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_ATTACH_POINT")]
    public enum MM_EX_ATTACH_POINT
    {
        /// <summary>
        /// Values run 0, 1, 2 in declaration order, so the order must not change.
        /// </summary>
        MM_EX_AP_SOURCE,
        MM_EX_AP_SINK,
        MM_EX_AP_PREVIEW,
        /// <summary>
        /// The source of an audio channel is its microphone, that of a video channel its camera:
        /// both name the source slot.
        /// </summary>
        MM_EX_AP_MIC = MM_EX_AP_SOURCE,
        MM_EX_AP_CAMERA = MM_EX_AP_SOURCE,
    }
}
