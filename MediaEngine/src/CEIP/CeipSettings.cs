using MediaEngine.Utils;

namespace MediaEngine.CEIP
{
    /// <summary>
    /// Enum ordinals start at zero in declaration order; reordering changes any numeric value that
    /// is stored or sent.
    /// </summary>
    public enum AecType
    {
        DISBALED,
        WEBRTC_AEC3,
        SPEEX
    }

    /// <summary>
    /// Names of the methods used for CEIP metrics
    /// </summary>
    public static class CeipSettings
    {
        /// <summary>
        /// Method names must match the server exactly.
        /// </summary>
        public const string MethodUpdateCeipMetrics = "UpdateCeipMetrics";
        public const string MethodOptOutCeipMetrics = "OptOutCeipMetrics";
    }
}
