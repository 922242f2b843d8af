/*
 * Two implementations of the packet statistics view: PacketsInfo reads one RTP stream, and
 * TotalInfo sums audio and video. Ratios are computed in double from the counters, and each
 * property falls back to 0 when the data it needs is missing or its denominator is zero.
 */
namespace MediaEngine.Utils
{
    class PacketsInfo : IPacketsInfo
    {
        /// <summary>
        /// Sub-records taken from the stream at construction; the properties read them on each
        /// access.
        /// </summary>
        private MediaEngine.Model.CallRTPCurrentInfo currentReceiving;
        private MediaEngine.Model.CallRTPCurrentInfo currentSending;
        private MediaEngine.Model.CallRTPTotalInfo totalReceiving;
        private MediaEngine.Model.CallRTPTotalInfo totalSending;
        private MediaEngine.Model.CallRTPStreamInfo streamInfo;

        /// <summary>
        /// A null stream leaves every field null, so every property then returns 0.
        /// </summary>
        public PacketsInfo(MediaEngine.Model.CallRTPStreamInfo streamInfo)
        {
            if (streamInfo != null)
            {
                this.streamInfo = streamInfo;
                this.currentReceiving = streamInfo.CurrentReceiving;
                this.currentSending = streamInfo.CurrentSending;
                this.totalReceiving = streamInfo.TotalReceiving;
                this.totalSending = streamInfo.TotalSending;
            }
        }

        /// <summary>
        /// Loss is measured against lost plus received packets: 5 lost and 95 received give 5 / 100
        /// = 0.05. Zero received packets yield 0 even if some were lost.
        /// </summary>
        public double ReceivePacketLoss { get { return this.totalReceiving != null && this.totalReceiving.Packets > 0 ? (this.totalReceiving.LostPackets * 1.0) / (this.totalReceiving.LostPackets + this.totalReceiving.Packets) : 0; } }
        public double SendPacketLoss { get { return this.totalSending != null && this.totalSending.Packets > 0 ? (this.totalSending.LostPackets * 1.0) / (this.totalSending.LostPackets + this.totalSending.Packets) : 0; } }
        public ulong ReceivePacketsLost { get { return this.totalReceiving != null ? this.totalReceiving.LostPackets : 0; } }
        public ulong SendPacketsLost { get { return this.totalSending != null ? this.totalSending.LostPackets : 0; } }
        /// <summary>
        /// Late, dropped and skipped ratios divide by received packets or frames only: 2 late out
        /// of 100 received gives 0.02.
        /// </summary>
        public double PacketsLate { get { return this.totalReceiving != null && this.totalReceiving.Packets > 0 ? (this.totalReceiving.LatePackets * 1.0) / this.totalReceiving.Packets : 0; } }
        public double PacketsDropped { get { return this.totalReceiving != null && this.totalReceiving.Packets > 0 ? (this.totalReceiving.DroppedPackets * 1.0) / this.totalReceiving.Packets : 0; } }
        public double FramesSkipped { get { return this.totalReceiving != null && this.totalReceiving.Frames > 0 ? (this.totalReceiving.SkippedFrames * 1.0) / this.totalReceiving.Frames : 0; } }
        public int JitterBufferSize { get { return this.currentReceiving != null ? (int)this.currentReceiving.Jitter : 0; } }
        public int DataSendSpeed { get { return this.currentSending != null ? (int)this.currentSending.PayloadDataRate : 0; } }
        public int DataReceivedSpeed { get { return this.currentReceiving != null ? (int)this.currentReceiving.PayloadDataRate : 0; } }
    }

    /// <summary>
    /// Holds the audio and video sub-records taken at construction; a missing stream contributes
    /// zeros to every sum.
    /// </summary>
    class TotalInfo : IPacketsInfo
    {
        private readonly MediaEngine.Model.CallRTPCurrentInfo audioCurrentReceiving;
        private readonly MediaEngine.Model.CallRTPCurrentInfo audioCurrentSending;
        private readonly MediaEngine.Model.CallRTPCurrentInfo videoCurrentReceiving;
        private readonly MediaEngine.Model.CallRTPCurrentInfo videoCurrentSending;
        private readonly MediaEngine.Model.CallRTPTotalInfo audioTotalReceiving;
        private readonly MediaEngine.Model.CallRTPTotalInfo audioTotalSending;
        private readonly MediaEngine.Model.CallRTPTotalInfo videoTotalReceiving;
        private readonly MediaEngine.Model.CallRTPTotalInfo videoTotalSending;

        public TotalInfo(MediaEngine.Model.CallRTPStreamInfo audio, MediaEngine.Model.CallRTPStreamInfo video)
        {
            this.audioCurrentReceiving = audio != null ? audio.CurrentReceiving : null;
            this.audioCurrentSending = audio != null ? audio.CurrentSending : null;
            this.audioTotalReceiving = audio != null ? audio.TotalReceiving : null;
            this.audioTotalSending = audio != null ? audio.TotalSending : null;
            this.videoCurrentReceiving = video != null ? video.CurrentReceiving : null;
            this.videoCurrentSending = video != null ? video.CurrentSending : null;
            this.videoTotalReceiving = video != null ? video.TotalReceiving : null;
            this.videoTotalSending = video != null ? video.TotalSending : null;
        }

        /// <summary>
        /// Received and sent packet counts summed over both media, used as denominators below.
        /// </summary>
        private ulong TotalReceivedPackets { get { return (this.audioTotalReceiving != null ? this.audioTotalReceiving.Packets : 0) + (this.videoTotalReceiving != null ? this.videoTotalReceiving.Packets : 0); } }
        private ulong TotalSentPackets { get { return (this.audioTotalSending != null ? this.audioTotalSending.Packets : 0) + (this.videoTotalSending != null ? this.videoTotalSending.Packets : 0); } }
        /// <summary>
        /// Same formula as single-stream loss, applied to the combined counts, and 0 when nothing
        /// was lost. Audio with 3 lost and 97 received plus video with 7 lost and 893 received
        /// gives 10 / (10 + 990) = 0.01.
        /// </summary>
        public double ReceivePacketLoss { get { return this.TotalReceivedPackets > 0 && this.ReceivePacketsLost > 0 ? (this.ReceivePacketsLost * 1.0) / (this.ReceivePacketsLost + this.TotalReceivedPackets) : 0; } }
        public double SendPacketLoss { get { return this.TotalSentPackets > 0 && this.SendPacketsLost > 0 ? (this.SendPacketsLost * 1.0) / (this.SendPacketsLost + this.TotalSentPackets) : 0; } }
        public ulong ReceivePacketsLost { get { return (this.audioTotalReceiving != null ? this.audioTotalReceiving.LostPackets : 0) + (this.videoTotalReceiving != null ? this.videoTotalReceiving.LostPackets : 0); } }
        public ulong SendPacketsLost { get { return (this.audioTotalSending != null ? this.audioTotalSending.LostPackets : 0) + (this.videoTotalSending != null ? this.videoTotalSending.LostPackets : 0); } }
        public double PacketsLate
        {
            get
            {
                ulong packets = (this.audioTotalReceiving != null ? this.audioTotalReceiving.LatePackets : 0) + (this.videoTotalReceiving != null ? this.videoTotalReceiving.LatePackets : 0);
                // Late packets from both media over all received packets: 4 audio and 6 video late
                // out of 1000 received gives 0.01.
                return this.TotalReceivedPackets > 0 ? (packets * 1.0) / this.TotalReceivedPackets : 0;
            }
        }
        public double PacketsDropped
        {
            get
            {
                ulong packets = (this.audioTotalReceiving != null ? this.audioTotalReceiving.DroppedPackets : 0) + (this.videoTotalReceiving != null ? this.videoTotalReceiving.DroppedPackets : 0);
                return this.TotalReceivedPackets > 0 ? (packets * 1.0) / this.TotalReceivedPackets : 0;
            }
        }
        public double FramesSkipped
        {
            get
            {
                ulong frames = (this.audioTotalReceiving != null ? this.audioTotalReceiving.Frames : 0) + (this.videoTotalReceiving != null ? this.videoTotalReceiving.Frames : 0);
                ulong skipped = (this.audioTotalReceiving != null ? this.audioTotalReceiving.SkippedFrames : 0) + (this.videoTotalReceiving != null ? this.videoTotalReceiving.SkippedFrames : 0);
                // Skipped frames from both media over all received frames, audio frames included.
                return frames > 0 ? (skipped * 1.0) / frames : 0;
            }
        }
        /// <summary>
        /// No combined jitter value is formed; this always reports 0.
        /// </summary>
        public int JitterBufferSize { get { return 0; } }
        /// <summary>
        /// The two rates are added before the int cast, so the total goes through a single
        /// conversion.
        /// </summary>
        public int DataSendSpeed { get { return (int)((this.audioCurrentSending != null ? this.audioCurrentSending.PayloadDataRate : 0) + (this.videoCurrentSending != null ? this.videoCurrentSending.PayloadDataRate : 0)); } }
        public int DataReceivedSpeed { get { return (int)((this.audioCurrentReceiving != null ? this.audioCurrentReceiving.PayloadDataRate : 0) + (this.videoCurrentReceiving != null ? this.videoCurrentReceiving.PayloadDataRate : 0)); } }
    }
}
