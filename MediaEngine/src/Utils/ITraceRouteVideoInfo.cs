namespace MediaEngine.Utils
{
    /// <summary>
    /// One hop of a video trace route.
    /// </summary>
    public interface ITraceRouteVideoInfo
    {
        int Hop { get; }
        string IPAddress { get; }
        int RTT { get; }
    }
}
