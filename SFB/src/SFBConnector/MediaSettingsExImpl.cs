/*
 * Exposes media settings to COM: a security mode, a bandwidth policy, and three collections for
 * port ranges and for receive and send bandwidth limits. Assigning a collection doesn't keep the
 * caller's object. Instead, the setter builds a new MediaCollectionExImpl and fills it with fresh
 * copies of each item, so later changes to the source don't show here. SetMediaSettingsEx copies
 * another settings object through these same setters.
 */
using System;
using System.Runtime.InteropServices;
using MediaEngine.Logging;
using SFB.MediaManagerEx;

namespace SFBConnector
{
    [Guid("5EB484AD-E567-4018-A099-F35C19B427F8")]
    [ComVisible(true)]
    public class MediaSettingsExImpl : IMediaSettingsEx
    {
        private static Logger logger = new Logger(typeof(MediaPlatformExImpl));

        /// <summary>
        /// These start null and stay null until a collection is assigned.
        /// </summary>
        private IMediaCollectionEx _portRanges;
        private IMediaCollectionEx _receiveBandwithLimits;
        private IMediaCollectionEx _sendBandwidthLimits;

        private MM_EX_BANDWIDTH_MANAGEMENT_POLICY _bandwidthMgmtPolicy;

        public MM_EX_SECURITY_MODE SecurityMode { get; set; }
        public MM_EX_BANDWIDTH_MANAGEMENT_POLICY BandwidthMgmtPolicy { get { return _bandwidthMgmtPolicy; } set { _bandwidthMgmtPolicy = value; } }
        public IMediaCollectionEx PortRanges
        {
            get { return _portRanges; }
            set
            {
                // Replaces any earlier port ranges instead of appending to them.
                _portRanges = new MediaCollectionExImpl();
                // Items are read at indexes 1 through Count, so the incoming collection is indexed
                // from 1. A source holding three ranges yields three new MediaPortRangeExImpl
                // copies.
                for (int i = 1; i <= value.Count; i++)
                {
                    MediaPortRangeExImpl portRange = new MediaPortRangeExImpl();
                    portRange.SetPortRange(value[i]);
                    ((MediaCollectionExImpl)_portRanges).AddToCollection(portRange);
                }

            }
        }
        public IMediaCollectionEx ReceiveBandwidthLimits
        {
            get
            {
                logger.MethodEnter();
                return _receiveBandwithLimits;
            }
            set
            {
                _receiveBandwithLimits = new MediaCollectionExImpl();
                for (int i = 1; i <= value.Count; i++)
                {
                    MediaBandwidthLimitExImpl bandwidthLimit = new MediaBandwidthLimitExImpl();
                    bandwidthLimit.SetBandwidthLimit(value[i]);
                    ((MediaCollectionExImpl)_receiveBandwithLimits).AddToCollection(bandwidthLimit);
                }
            }
        }
        public IMediaCollectionEx SendBandwidthLimits
        {
            get
            {
                logger.MethodEnter();
                return _sendBandwidthLimits;
            }
            set
            {
                _sendBandwidthLimits = new MediaCollectionExImpl();
                for (int i = 1; i <= value.Count; i++)
                {
                    MediaBandwidthLimitExImpl bandwidthLimit = new MediaBandwidthLimitExImpl();
                    bandwidthLimit.SetBandwidthLimit(value[i]);
                    ((MediaCollectionExImpl)_sendBandwidthLimits).AddToCollection(bandwidthLimit);
                }
            }
        }

        /// <summary>
        /// The two scalar settings are always copied. A null collection on the source is skipped,
        /// so the collection already held here stays in place.
        /// </summary>
        public void SetMediaSettingsEx(IMediaSettingsEx settings)
        {
            SecurityMode = settings.SecurityMode;
            BandwidthMgmtPolicy = settings.BandwidthMgmtPolicy;

            IMediaCollectionEx portRanges = settings.PortRanges;
            if (portRanges != null) PortRanges = portRanges;

            IMediaCollectionEx rBandwidthLimits = settings.ReceiveBandwidthLimits;
            if (rBandwidthLimits != null) ReceiveBandwidthLimits = rBandwidthLimits;

            IMediaCollectionEx sBandwidthLimits = settings.SendBandwidthLimits;
            if (sBandwidthLimits != null) SendBandwidthLimits = sBandwidthLimits;
        }
    }
}
