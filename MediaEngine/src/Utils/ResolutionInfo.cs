/*
 * Resolution and codec view for one direction of a call, built from the current audio and video
 * stream data and the call's media info.
 */
namespace MediaEngine.Utils
{
    class ResolutionInfo : IResolutionInfo
    {
        private MediaEngine.Model.CallRTPCurrentInfo audio;
        private MediaEngine.Model.CallRTPCurrentInfo video;
        private MediaEngine.Model.CallMediaInfo media;
        private bool sent;

        public ResolutionInfo(MediaEngine.Model.CallRTPCurrentInfo audio, MediaEngine.Model.CallRTPCurrentInfo video, MediaEngine.Model.CallMediaInfo media, bool sent)
        {
            this.audio = audio;
            this.video = video;
            this.media = media;
            this.sent = sent;
        }

        public double VideoFrameRate { get { return this.video != null ? this.video.FrameRate : 0; } }
        /// <summary>
        /// Width and height are reported only while video has a non-zero frame rate, and sent
        /// chooses transmit over playback dimensions. Video at 0 fps reads as 0 by 0.
        /// </summary>
        public int VideoResolutionWidth { get { return this.media != null && this.VideoFrameRate != 0 ? (this.sent ? this.media.VideoTransmitWidth : this.media.VideoPlaybackWidth) : 0; } }
        public int VideoResolutionHeight { get { return this.media != null && this.VideoFrameRate != 0 ? (this.sent ? this.media.VideoTransmitHeight : this.media.VideoPlaybackHeight) : 0; } }
        /// <summary>
        /// Always None here; no constraint is derived in this view.
        /// </summary>
        public ResolutionConstraintType ResolutionConstraint { get { return ResolutionConstraintType.None; } }
        public string AudioCodec { get { return this.audio != null ? this.audio.Codec : string.Empty; } }
        public string VideoCodec { get { return this.video != null ? this.video.Codec : string.Empty; } }
        public CodecType VideoCodecType { get { return this.video != null ? this.video.CodecType.getCodecType() : CodecType.None; } }
    }
}
