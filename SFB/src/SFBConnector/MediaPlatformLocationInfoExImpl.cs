/*
 * Holds the network location details of a media endpoint as plain settable values, filled in by
 * callers and read back through IMediaPlatformLocationInfoEx.
 */
using MediaEngine.Logging;
using SFB.MediaManagerEx;

namespace SFBConnector
{
    class MediaPlatformLocationInfoExImpl : IMediaPlatformLocationInfoEx
    {
        public MM_EX_MEDIA_LOCATION_NETWORK_TYPE NetworkType { get; set; }
        public string IPv4Address { get; set; }
        public string MACAddress { get; set; }
        public string SubnetMask { get; set; }
        public string Base64EncodedLLDPChassisID { get; set; }
        public string Base64EncodedLLDPPortID { get; set; }
        public string BSSID { get; set; }
        public string FirstHopIPv4Address { get; set; }
        public string FirstHopMACAddress { get; set; }

        public MediaPlatformLocationInfoExImpl()
        {
            // The network type starts as unknown, and every address field stays null until a
            // caller sets it.
            NetworkType = MM_EX_MEDIA_LOCATION_NETWORK_TYPE.MM_EX_ML_NETWORK_TYPE_UNKNOWN;
        }
    }
}
