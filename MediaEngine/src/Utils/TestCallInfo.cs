/*
 * Builds a CallInfo filled with made-up statistics. It creates audio and/or video RTP streams with
 * random rates and counters, fixed media sizes, and optionally a simulcast session. A static
 * counter shared by all instances steps through the number of simulcast streams on each
 * construction. For example, with maxSimulcastStreams 3, successive instances get 0, 1, 2, 0, 1
 * streams, and only the first reports SessionUsesSimulcast as false.
 */
using MediaEngine.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MediaEngine.Utils
{
    /// <summary>
    /// Class which makes test/faked info about call
    /// </summary>
    public class TestCallInfo : CallInfo
    {
        /// <summary>
        /// Incremented only by constructions with maxSimulcastStreams above zero, so other
        /// instances do not advance the simulcast sequence.
        /// </summary>
        private static int counter = 0;
        /// <summary>
        /// One generator shared by all instances for every random field.
        /// </summary>
        private static System.Random rnd = new System.Random();

        public TestCallInfo(bool hasAudio, bool hasVideo, int maxSimulcastStreams)
            :base()
        { 
            this.RTPInfo = new CallRTPInfo
            {
                Items = new List<CallRTPStreamInfo>()
            };

            // Audio, when present, is always added before video.
            if (hasAudio)
            {
                this.RTPInfo.Items.Add(MakeRTPStreamInfo("audio"));
            }

            if (hasVideo)
            {
                this.RTPInfo.Items.Add(MakeRTPStreamInfo("video"));
            }

            this.MediaInfo = MakeMediaInfo();

            // With zero or a negative maxSimulcastStreams, SimulcastSessionInfo is not assigned
            // here and the counter does not move.
            if (maxSimulcastStreams > 0)
            {
                this.SimulcastSessionInfo = new CallSimulcastSessionInfo
                {
                    SessionUsesSimulcast = counter > 0,
                    Items = new List<CallSimulcastStreamInfo>()
                };

                // The stream count is counter modulo maxSimulcastStreams, so it is always below
                // the maximum; with maxSimulcastStreams 1 it is always zero.
                for (int i = 0; i < (counter % maxSimulcastStreams); i++)
                {
                    this.SimulcastSessionInfo.Items.Add(MakeSimulcastStreamInfo(i));
                }

                counter++;
            }
        }

        private CallRTPStreamInfo MakeRTPStreamInfo(string mediaType)
        {
            return new CallRTPStreamInfo
            {
                MediaType = mediaType,
                CurrentSending = MakeRTPCurrentInfo(mediaType),
                CurrentReceiving = MakeRTPCurrentInfo(mediaType),
                TotalSending = MakeRTPTotalInfo(mediaType),
                TotalReceiving = MakeRTPTotalInfo(mediaType)
            };
        }

        /// <summary>
        /// Audio gets codec "G.722.1C", and any other media type gets "RT Video"; every rate,
        /// jitter and loss value is a random double from 0 up to but excluding 1.
        /// </summary>
        private CallRTPCurrentInfo MakeRTPCurrentInfo(string mediaType)
        {
            return new CallRTPCurrentInfo
            {
                Codec = (mediaType == "audio") ? "G.722.1C" : "RT Video",
                CodecType = "SW",
                WireDataRate = rnd.NextDouble(),
                PayloadDataRate = rnd.NextDouble(),
                PacketRate = rnd.NextDouble(),
                FrameRate = rnd.NextDouble(),
                Jitter = rnd.NextDouble(),
                PacketLossFraction = rnd.NextDouble()
            };
        }

        /// <summary>
        /// Each counter is a non-negative random int cast to ulong, so it never exceeds
        /// int.MaxValue.
        /// </summary>
        private CallRTPTotalInfo MakeRTPTotalInfo(string mediaType)
        {
            return new CallRTPTotalInfo
            {
                Codec = (mediaType == "audio") ? "G.722.1C" : "RT Video",
                CodecType = "SW",
                Duration = rnd.NextDouble(),
                WireBytes = (ulong) rnd.Next(),
                PayloadBytes = (ulong) rnd.Next(),
                Packets = (ulong) rnd.Next(),
                Frames = (ulong) rnd.Next(),
                LostPackets = (ulong) rnd.Next(),
                LatePackets = (ulong) rnd.Next(),
                DroppedPackets = (ulong) rnd.Next(),
                DroppedFrames = (ulong) rnd.Next(),
                SkippedFrames = (ulong)rnd.Next(),
                AverageJitter = rnd.NextDouble()
            };
        }

        private CallMediaInfo MakeMediaInfo()
        {
            return new CallMediaInfo
            {
                VideoPlaybackWidth = 800,
                VideoPlaybackHeight = 600,
                VideoTransmitWidth = 640,
                VideoTransmitHeight = 480
            };
        }

        private CallSimulcastStreamInfo MakeSimulcastStreamInfo(int num)
        {
            // Both nominal rates are whole numbers from 0 to 99.
            double nominalFrameRate = rnd.Next(100);
            double nominalDataRate = rnd.Next(100);

            return new CallSimulcastStreamInfo
            {
                Codec = ( num == 0 ? "H.264" : ((num > 0) && (num < 3) ? "RT Video" : "Video Codec" ) ),
                CodecType = "HW",
                PriorityId = rnd.Next(),
                Width = 1024,
                Height = 768,
                NominalFrameRate = nominalFrameRate,
                NominalDataRate = nominalDataRate,
                MustInstances = num + 1,
                MayInstances = (num + 1) * 2,
                QualityLevel = num%8,
                BaselineOnly = true,
                ActualFrameRate = nominalFrameRate - nominalFrameRate*(num + 1)*0.04,
                ActualDataRate = nominalDataRate - nominalDataRate*(num + 1)*0.3
            };
        }
    }
}
