/*
 * Converts between the short text codes "SW", "HW" and "CAM" and CodecType values. Matching is
 * case-sensitive: any other string, including "sw" or null, maps to CodecType.None. None and any
 * unmapped enum value map back to an empty string.
 */
namespace MediaEngine.Utils
{
    public static class CodecTypeExtension
    {
        public static CodecType getCodecType(this string type)
        {
            switch (type)
            {
                case "SW": return CodecType.Software;
                case "HW": return CodecType.Hardware;
                case "CAM": return CodecType.Camera;
                default: return CodecType.None;
            }
        }

        public static string getCodecTypeString(this CodecType type)
        {
            switch (type)
            {
                case CodecType.None: return string.Empty;
                case CodecType.Camera: return "CAM";
                case CodecType.Hardware: return "HW";
                case CodecType.Software: return "SW";
                default: return string.Empty;                    
            }
        }

    }
}
