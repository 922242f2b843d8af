/*
 * Reduces a set of flags describing why video resolution is limited to a single
 * ResolutionConstraintType. Each method tests the flags in a fixed priority order and returns the
 * first one present, or None when none match. On the receive side bandwidth ranks first; on the
 * transmit side camera does.
 */
using MediaEngine.Utils;

namespace MediaEngine.Utils
{
    public static class ResolutionConstraintExtension
    {

        /// <summary>
        /// Priority: Bandwidth, Codec, CPUSpeed, WindowSize. Codec together with WindowSize maps to
        /// Codec; any other flags are ignored.
        /// </summary>
        public static ResolutionConstraintType getReceiveResolutionConstraintType(this MediaEngine.Model.MERxResolutionConstraint type)
        {
            ResolutionConstraintType constraint = ResolutionConstraintType.None;
            // A flag counts as present only when all of its bits are set in the value.
            if ((type & MediaEngine.Model.MERxResolutionConstraint.ME_RXRES_Bandwidth) == MediaEngine.Model.MERxResolutionConstraint.ME_RXRES_Bandwidth)
            {
                constraint = ResolutionConstraintType.Bandwidth;
            }
            else if ((type & MediaEngine.Model.MERxResolutionConstraint.ME_RXRES_Codec) == MediaEngine.Model.MERxResolutionConstraint.ME_RXRES_Codec)
            {
                constraint = ResolutionConstraintType.Codec;
            }
            else if ((type & MediaEngine.Model.MERxResolutionConstraint.ME_RXRES_CPUSpeed) == MediaEngine.Model.MERxResolutionConstraint.ME_RXRES_CPUSpeed)
            {
                constraint = ResolutionConstraintType.CPUSpeed;
            }
            else if ((type & MediaEngine.Model.MERxResolutionConstraint.ME_RXRES_WindowSize) == MediaEngine.Model.MERxResolutionConstraint.ME_RXRES_WindowSize)
            {
                constraint = ResolutionConstraintType.WindowSize;
            }
            return constraint;
        }
        /// <summary>
        /// Priority: Camera, Bandwidth, Codec, CPUSpeed, RemoteCapability. Bandwidth together with
        /// CPUSpeed maps to Bandwidth, and a value with none of these flags gives None.
        /// </summary>
        public static ResolutionConstraintType getTransmitResolutionConstraintType(this MediaEngine.Model.METxResolutionConstraint type)
        {
            ResolutionConstraintType constraint = ResolutionConstraintType.None;
            if ((type & MediaEngine.Model.METxResolutionConstraint.ME_TXRES_Camera) == MediaEngine.Model.METxResolutionConstraint.ME_TXRES_Camera)
            {
                constraint = ResolutionConstraintType.Camera;
            }
            else if ((type & MediaEngine.Model.METxResolutionConstraint.ME_TXRES_Bandwidth) == MediaEngine.Model.METxResolutionConstraint.ME_TXRES_Bandwidth)
            {
                constraint = ResolutionConstraintType.Bandwidth;
            }
            else if ((type & MediaEngine.Model.METxResolutionConstraint.ME_TXRES_Codec) == MediaEngine.Model.METxResolutionConstraint.ME_TXRES_Codec)
            {
                constraint = ResolutionConstraintType.Codec;
            }
            else if ((type & MediaEngine.Model.METxResolutionConstraint.ME_TXRES_CPUSpeed) == MediaEngine.Model.METxResolutionConstraint.ME_TXRES_CPUSpeed)
            {
                constraint = ResolutionConstraintType.CPUSpeed;
            }
            else if ((type & MediaEngine.Model.METxResolutionConstraint.ME_TXRES_RemoteCapability) == MediaEngine.Model.METxResolutionConstraint.ME_TXRES_RemoteCapability)
            {
                constraint = ResolutionConstraintType.RemoteCapability;
            }
            return constraint;
        }
    }
}
