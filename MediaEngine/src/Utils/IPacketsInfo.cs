namespace MediaEngine.Utils
{
    /// <summary>
    /// Packet statistics of a stream, or of audio and video combined; loss, late, dropped and
    /// skipped values are fractions.
    /// </summary>
    public interface IPacketsInfo
    {
        double ReceivePacketLoss { get; }
        double SendPacketLoss { get; }
        ulong ReceivePacketsLost { get; }
        ulong SendPacketsLost { get; }
        double PacketsLate { get; }
        double PacketsDropped { get; }
        double FramesSkipped { get; }
        int JitterBufferSize { get; }
        int DataSendSpeed { get; }
        int DataReceivedSpeed { get; }
    }
}
