namespace MediaEngine.Utils
{
    /// <summary>
    /// One hop of a audio trace route.
    /// </summary>
    public interface ITraceRouteAudioInfo
    {
        int Hop { get; }
        string IPAddress { get; }
        int RTT { get; }
    }
}
