namespace MediaEngine.Utils
{
    /// <summary>
    /// Codecs, frame rate and video resolution of one direction of a call.
    /// </summary>
    public interface IResolutionInfo
    {
        double VideoFrameRate { get; }
        int VideoResolutionWidth { get; }
        int VideoResolutionHeight { get; }
        ResolutionConstraintType ResolutionConstraint { get; }
        string AudioCodec { get; }
        string VideoCodec { get; }
        CodecType VideoCodecType { get; }
    }
}
