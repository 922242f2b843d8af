namespace MediaEngine.Utils
{
    /// <summary>
    /// Kind of codec implementation; CodecTypeExtension maps it to and from "SW", "HW" and "CAM".
    /// </summary>
    public enum CodecType
    {
        None,
        Software,
        Hardware,
        Camera
    }
}
