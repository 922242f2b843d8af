using System;
using System.Runtime.InteropServices;

namespace MediaEngine.Utils
{
	/// <summary>
	/// Wraps dwmapi.dll, which is present only where the Desktop Window Manager exists; calling it
	/// on a system without that library throws DllNotFoundException rather than returning false.
	/// </summary>
	public class DwmApi
	{
		/// <summary>
		/// Retrieves the current value of a specified Desktop Window Manager (DWM) attribute applied to a window.
		/// </summary>
		/// <param name="hwnd">The handle of the window to retrieve the attribute value from.</param>
		/// <param name="attribute">A flag describing which value to retrieve, specified as a value of the <see cref="DwmWindowAttribute"/> enumeration.</param>
		/// <param name="attributeValue">A pointer to a variable into which the attribute value is retrieved.</param>
		/// <param name="attributeSize">The size, in bytes, of the attribute value being retrieved.</param>
		/// <returns>If the function succeeds, it returns S_OK. Otherwise, it returns an HRESULT error code.</returns>
		[DllImport("dwmapi.dll", SetLastError = true)]
		private static extern int DwmGetWindowAttribute(IntPtr hwnd, DwmWindowAttribute attribute, ref int attributeValue, int attributeSize);

		public static bool IsWindowCloaked(IntPtr hwnd)
		{
			// Starts at zero so that a call which fails without writing the value still reads as
			// not cloaked.
			int isCloaked = 0;
			// The size passed must match the int being filled, here 4 bytes; a mismatched size
			// makes the call fail with an error HRESULT.
			int hresult = DwmGetWindowAttribute(hwnd, DwmWindowAttribute.DWMWA_CLOAKED, ref isCloaked,
				Marshal.SizeOf((object)isCloaked));

			// Zero is S_OK; any failing HRESULT, such as an invalid handle or an unsupported
			// attribute, yields false, so false means either not cloaked or unknown.
			return (hresult == 0) && (isCloaked != 0);
		}
	}
}
