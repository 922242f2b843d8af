using System;
using System.Runtime.InteropServices;

namespace MediaEngine.Utils
{
	/// <summary>
	/// Provides access to Win32 GDI functions.
	/// </summary>
	public class Gdi32Api
	{
		/// <summary>
		/// Deletes a logical pen, brush, font, bitmap, region, or palette, freeing all system resources associated with the object.
		/// </summary>
		/// <param name="hObject">A handle to a logical pen, brush, font, bitmap, region, or palette.</param>
		/// <returns>If the function succeeds, the return value is true.</returns>
		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern bool DeleteObject([In] IntPtr hObject);

		/// <summary>
		/// Creates a rectangular region.
		/// </summary>
		/// <param name="lprc">A pointer to a <see cref="RECT"/> structure that contains the coordinates, in logical units, of the 
		/// upper-left and lower-right corners of the rectangle that defines the region.</param>
		/// <returns>If the function succeeds, the return value is a handle to the region.</returns>
		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern IntPtr CreateRectRgnIndirect([In] ref RECT lprc);
		/// <summary>
		/// Creates a rectangular region.
		/// </summary>
		/// <param name="nLeftRect">The x-coordinate, in logical unit, of the upper-left corner of the region.</param>
		/// <param name="nTopRect">The y-coordinate, in logical unit, of the upper-left corner of the region.</param>
		/// <param name="nRightRect">The x-coordinate, in logical unit, of the lower-right corner of the region.</param>
		/// <param name="nBottomRect">The y-coordinate, in logical unit, of the lower-right corner of the region.</param>
		/// <returns>If the function succeeds, the return value is a handle to the region.</returns>
		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern IntPtr CreateRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);

		/// <summary>
		/// Moves a region by the specified offsets. The offsets are the signed x- and y-amounts that describe how much to 
		/// move the upper-left corner of the region.
		/// </summary>
		/// <param name="hrgn">A handle to the region to be moved.</param>
		/// <param name="nXOffset">The number of units to move left or right.</param>
		/// <param name="nYOffset">The number of units to move up or down.</param>
		/// <returns>The return value specifies the new region's complexity.</returns>
		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern RegionFlags OffsetRgn(IntPtr hrgn, int nXOffset, int nYOffset);
		/// <summary>
		/// Combines two regions and stores the result in a third region. The two regions are combined according to the specified mode. 
		/// </summary>
		/// <param name="hrgnDest">A handle to a new region with dimensions defined by combining two other regions. (This region 
		/// must exist before CombineRgn is called.) </param>
		/// <param name="hrgnSrc1">A handle to the first of two regions to be combined.</param>
		/// <param name="hrgnSrc2">A handle to the second of two regions to be combined.</param>
		/// <param name="combineMode">A mode indicating how the two regions will be combined.</param>
		/// <returns>The return value specifies the type of the resulting region. However it equal the <see cref="RegionFlags.Error"/> if
		/// an error ocurred.</returns>
		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern RegionFlags CombineRgn(IntPtr hrgnDest, IntPtr hrgnSrc1, IntPtr hrgnSrc2, CombineRgnMode combineMode);

		/// <summary>
		/// Fills a specified buffer with data describing a region. This data includes the dimensions of the rectangles that make 
		/// up the region.
		/// </summary>
		/// <param name="hrgn">A handle to the region.</param>
		/// <param name="count">The size, in bytes, of the buffer receiving the data.</param>
		/// <param name="rgnData">A pointer to a <see cref="RGNDATA"/> structure that receives the region data. The first member of 
		/// this structure is actually the first member of a <see cref="RGNDATAHEADER"/> structure. Applications set the dwSize member 
		/// of that structure to the size, in bytes, of the header structure that they are using.</param>
		/// <returns>If the function succeeds, the return value is the required number of bytes or zero if <paramref name="count"/> was zero.</returns>
		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern int GetRegionData(IntPtr hrgn, int count, IntPtr rgnData);
	}
}
