/*
 * A port range for one media type that can take its values from any other IMediaPortRangeEx.
 */
using MediaEngine.Logging;
using SFB.MediaManagerEx;

namespace SFBConnector
{
    class MediaPortRangeExImpl : IMediaPortRangeEx
    {
        private static Logger logger = new Logger(typeof(MediaPortRangeExImpl));

        public ushort MaxPort { get; set; }
        public MM_EX_EXTENDED_MEDIA_TYPE MediaType { get; set; }
        public ushort MinPort { get; set; }

        /// <summary>
        /// Copies the minimum, the maximum and the media type, which are all value types, so later
        /// changes to portRange don't reach this object.
        /// </summary>
        public void SetPortRange(IMediaPortRangeEx portRange)
        {
            MinPort = portRange.MinPort;
            MaxPort = portRange.MaxPort;
            MediaType = portRange.MediaType;
        }
    }
}
