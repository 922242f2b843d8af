namespace MediaEngine.Utils
{
    /// <summary>
    /// Region complexity returned by the GDI region functions (ERROR, NULLREGION, SIMPLEREGION,
    /// COMPLEXREGION).
    /// </summary>
    public enum RegionFlags : int
    {
        Error = 0,
        NullRegion = 1,
        SimpleRegion = 2,
        ComplexRegion = 3
    }

    /// <summary>
    /// CombineRgn mode (RGN_AND, RGN_OR, RGN_XOR, RGN_DIFF, RGN_COPY).
    /// </summary>
    public enum CombineRgnMode : int
    {
        And = 1,
        Or = 2,
        Xor = 3,
        Diff = 4,
        Copy = 5
    }
}
