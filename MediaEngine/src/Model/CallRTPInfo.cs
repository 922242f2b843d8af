using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MediaEngine.Model
{
    /// <summary>
    /// Snapshot of one direction of one RTP stream at the moment of reading, as opposed to the
    /// running totals in CallRTPTotalInfo.
    /// </summary>
    public class CallRTPCurrentInfo
    {
        public String Codec;                                      // Codec currently being used, e.g., "G711uLaw"
        public String CodecType;                                  // Type of media codec, e.g., "Audio"
        public Double WireDataRate;                               // Wire data rate (bits/second)
        public Double PayloadDataRate;                            // Payload data rate (bits/second)
        public Double PacketRate;                                 // Packet rate (packets/second)
        public Double FrameRate;                                  // Frame rate (frames/second, -1 if not applicable)
        public Double Jitter;                                     // Current jitter (seconds)
        /// <summary>
        /// A fraction rather than a percent: 0.05 means five packets in a hundred were lost.
        /// </summary>
        public Double PacketLossFraction;                         // Current fraction of packets lost (0..1)
    }

    /// <summary>
    /// Running totals are UInt64 so byte counts on long, high-rate calls do not wrap; they must not
    /// be negative.
    /// </summary>
    public class CallRTPTotalInfo
    {
        public String Codec;                                      // Codec used, e.g., "G711uLaw"
        public String CodecType;                                  // Type of media codec, e.g., "Audio"
        /// <summary>
        /// Dividing a total by Duration gives an average rate, e.g. 1,000,000 WireBytes over 100
        /// seconds is 80,000 bits/second.
        /// </summary>
        public Double Duration;                                   // Duration of data stream measurement period (seconds)
        public UInt64 WireBytes;                                  // Total bytes (including headers) either sent or received
        public UInt64 PayloadBytes;                               // Total payload bytes either sent or received
        public UInt64 Packets;                                    // Total packets either sent or received
        public UInt64 Frames;                                     // Total frames either sent or received
        public UInt64 LostPackets;                                // Total lost packets
        public UInt64 LatePackets;                                // Total late packets
        public UInt64 DroppedPackets;                             // Total dropped packets
        public UInt64 DroppedFrames;                              // Total dropped frames
        public UInt64 SkippedFrames;                              // Total skipped frames
        public Double AverageJitter;                              // Average jitter (seconds)
    }

    /// <summary>
    /// One entry per media stream, carrying both directions, with current and total figures for
    /// each.
    /// </summary>
    public class CallRTPStreamInfo
    {
        public String                MediaType;                   // "Audio", "Video" or "Application"
        public DVMediaConnectionType MediaConnectionType;         // Media Connection type
        public Int32                 LocalRTPPort;                // Local RTP Port
        public Int32                 LocalRTCPPort;               // Local RTCP Port
        public String                RemoteIP;                    // Remote IP Address
        public Int32                 RemoteRTPPort;               // Remote RTP Port
        public Int32                 RemoteRTCPPort;              // Remote RTCP Port
        public Int32                 SendingMediaTOS;             // Sending Media TOS Message (New Field)  
        public Int32                 SendingControlTOS;           // Sending Control TOS Message (New Field)
        public CallRTPCurrentInfo    CurrentSending;              // Information about the current outgoing RTP data stream
        public CallRTPCurrentInfo    CurrentReceiving;            // Information about the current incoming RTP data stream
        public CallRTPTotalInfo      TotalSending;                // Accumulated information about RTP stream being sent
        public CallRTPTotalInfo      TotalReceiving;              // Accumulated information about RTP stream being received
    }

    public class CallRTPInfo
    {
        /// <summary>
        /// The JSON key is the class name rather than the field name, so the payload reads as an
        /// object holding a CallRTPInfo array.
        /// </summary>
        [JsonProperty(PropertyName = "CallRTPInfo")]
        public List<CallRTPStreamInfo> Items;                     // List of RTP stream information
        /// <summary>
        /// Only 0 to 3 are described; 0 means no judgement yet, not a bad call.
        /// </summary>
        public Int32                   CallQuality;               // Quality of call: 0 - unknown, 1 - poor, 2 - fair, 3 - good
    }
}
