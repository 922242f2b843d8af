using System.Runtime.InteropServices;

namespace MediaEngine.Utils
{
    /// <summary>
    /// Win32 RECT: the upper-left and lower-right corners of a rectangle; right and bottom are
    /// edges, not width and height.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
