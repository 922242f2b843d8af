/*
 * Holds a bandwidth limit and its media type; SetBandwidthLimit copies both values from another
 * implementation of the interface.
 */
using MediaEngine.Logging;
using SFB.MediaManagerEx;


namespace SFBConnector
{
    class MediaBandwidthLimitExImpl : IMediaBandwidthLimitEx
    {
        public uint Limit { get; set; }

        public MM_EX_EXTENDED_MEDIA_TYPE MediaType { get; set; }

        public void SetBandwidthLimit(IMediaBandwidthLimitEx bandwidthLimit)
        {
            this.Limit = bandwidthLimit.Limit;
            this.MediaType = bandwidthLimit.MediaType;
        }
    }
}
