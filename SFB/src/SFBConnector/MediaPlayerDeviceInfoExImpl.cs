/*
 * Device info for a file-backed player, adding the source path and a duration to the inherited
 * device info.
 */
using MediaEngine.Logging;
using SFB.MediaManagerEx;

namespace SFBConnector
{
    class MediaPlayerDeviceInfoExImpl : MediaDeviceInfoExImpl, IMediaPlayerDeviceInfoEx
    {
        private static Logger logger = new Logger(typeof(MediaPlayerDeviceInfoExImpl));

        private string _fileSource;
        private uint _duration;

        public MediaPlayerDeviceInfoExImpl(string fileSource)
        {
            _fileSource = fileSource;
            // Duration is set to 0 here and is not reassigned anywhere in this class, so Duration
            // reads 0.
            _duration = 0;
        }

        public string FileSourcePath
        {
            get { return _fileSource; }
        }

        public uint Duration
        {
            get { return _duration; }
        }
    }
}
