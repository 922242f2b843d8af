namespace SFBConnector
{
    using MediaEngine.Logging;
    using MediaEngine.Model;
    using MediaEngine.RMEP;
    using SFB.MediaManagerEx;
    using System;

    /// <summary> A implementation of IMediaDeviceCapabilityEx, which represents the media device with the capability of type and config. </summary>
    internal class MediaDeviceCapabilityExImpl : IMediaDeviceCapabilityEx
    {
        /// <summary>
        /// Holds the capability's config as copied from the source.
        /// </summary>
        public SFB.MediaManagerEx.MM_EX_MEDIA_CONFIG Config { get; set; }

        public SFB.MediaManagerEx.MM_EX_MEDIA_TYPE Type { get; set; }

        /// <summary>
        /// Copies config and type from another capability so this one mirrors it.
        /// </summary>
        public void SetDeviceCapability(IMediaDeviceCapabilityEx cap)
        {
            Config = cap.Config;
            Type = cap.Type;
        }
    }
}
