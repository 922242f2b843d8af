namespace MediaEngine.Utils
{
    /// <summary>
    /// DwmGetWindowAttribute attribute (DWMWA_*).
    /// </summary>
    public enum DwmWindowAttribute : int
    {
        DWMWA_CLOAKED = 14
    }
}
