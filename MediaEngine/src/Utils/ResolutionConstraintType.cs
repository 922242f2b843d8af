namespace MediaEngine.Utils
{
    /// <summary>
    /// What limits a video resolution; the name is published as text, so None means no limit.
    /// </summary>
    public enum ResolutionConstraintType
    {
        None,
        Camera,
        Bandwidth,
        Codec,
        CPUSpeed,
        RemoteCapability,
        WindowSize
    }
}
