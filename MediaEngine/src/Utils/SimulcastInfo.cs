/*
 * Exposes each simulcast stream of a call and the list that holds them. Stream properties return
 * 0, empty or None when the stream is null. The participant count also asks the owning list
 * whether any stream uses an H.264 codec.
 */
using System;
using System.Collections.Generic;

namespace MediaEngine.Utils
{
    class SimulcastInfo : ISimulcastInfo
    {
        /// <summary>
        /// The owning list, passed in so Participants can see sibling streams; when it is null, no
        /// H.264 stream is assumed.
        /// </summary>
        private ISimulcastSessionInfo session;
        private MediaEngine.Model.CallSimulcastStreamInfo stream;

        public SimulcastInfo(ISimulcastSessionInfo session, MediaEngine.Model.CallSimulcastStreamInfo stream)
        {
            this.session = session;
            this.stream = stream;
        }

        public string Codec { get { return this.stream != null ? this.stream.Codec : string.Empty; } }
        public CodecType CodecType { get { return this.stream != null ? this.stream.CodecType.getCodecType() : CodecType.None; } }
        public int ResolutionWidth { get { return this.stream != null ? this.stream.Width : 0; } }
        public int ResolutionHeight { get { return this.stream != null ? this.stream.Height : 0; } }
        public double NominalFrameRate { get { return this.stream != null ? this.stream.NominalFrameRate : 0; } }
        public double ActualFrameRate { get { return this.stream != null ? this.stream.ActualFrameRate : 0; } }
        public int NominalBitRate { get { return this.stream != null ? (int)this.stream.NominalDataRate : 0; } }
        public int ActualBitRate { get { return this.stream != null ? (int)this.stream.ActualDataRate : 0; } }
        public int QualityLevel { get { return this.stream != null ? this.stream.QualityLevel : 0; } }
        /// <summary>
        /// A codec of exactly "RT Video" in a session with an H.264 stream counts only must
        /// instances; otherwise must plus may. With must 2 and may 3, that gives 2 or 5.
        /// </summary>
        public int Participants
        {
            get
            {
                bool hasH264Codec = this.session != null ? this.session.HasH264Codec : false;
                bool isRTVideo = this.Codec == "RT Video";
                return this.stream != null ?
                    (hasH264Codec && isRTVideo ?
                        this.stream.MustInstances :
                        this.stream.MustInstances + this.stream.MayInstances)
                    : 0;
            }
        }
    }

    class SimulcastSessionInfo : List<ISimulcastInfo>, ISimulcastSessionInfo
    {
        /// <summary>
        /// Recomputed on each read; true when any entry's codec begins with "H.264".
        /// </summary>
        public bool HasH264Codec { get { foreach (ISimulcastInfo info in this) { if (info.Codec.StartsWith("H.264")) return true; } return false; } }
    }
}
