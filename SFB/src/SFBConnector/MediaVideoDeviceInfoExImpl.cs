/*
 * Video device info that reports fixed answers: not panoramic, an unknown device type and an
 * external source, whatever device it was built from.
 */
using MediaEngine.Logging;
using SFB.MediaManagerEx;

namespace SFBConnector
{
    class MediaVideoDeviceInfoExImpl : MediaDeviceInfoExImpl, IMediaVideoDeviceInfoEx
    {
        private static Logger logger = new Logger(typeof(MediaVideoDeviceInfoExImpl));

        public MediaVideoDeviceInfoExImpl()
        {
        }

        /// <summary>
        /// Passes the engine's device to the base info. The video-specific answers below don't
        /// depend on it.
        /// </summary>
        public MediaVideoDeviceInfoExImpl(MediaEngine.Model.Device videoDevice)
            : base(videoDevice)
        {
        }

        public bool PanoramicDevice
        {
            get
            {
                return false;
            }
        }
        public MM_EX_VIDEO_DEVICE_TYPE VideoDeviceType
        {
            get
            {
                return MM_EX_VIDEO_DEVICE_TYPE.MM_EX_VDT_UNKNOWN_SOURCE;
            }
        }
        public MM_EX_VIDEO_SOURCE_TYPE VideoSourceType
        {
            get
            {
                return MM_EX_VIDEO_SOURCE_TYPE.MM_EX_VST_EXTERNAL;
            }
        }
    }
}
