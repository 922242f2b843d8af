namespace MediaEngine.Utils
{
    /// <summary>
    /// One simulcast stream of a call.
    /// </summary>
    public interface ISimulcastInfo
    {
        string Codec { get; }
        CodecType CodecType { get; }
        int ResolutionWidth { get; }
        int ResolutionHeight { get; }
        double NominalFrameRate { get; }
        double ActualFrameRate { get; }
        int NominalBitRate { get; }
        int ActualBitRate { get; }
        int QualityLevel { get; }
        int Participants { get; }
    }
}
