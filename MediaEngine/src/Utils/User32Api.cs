using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MediaEngine.Utils
{
	/// <summary>
	/// Provides access to Win32 API functions.
	/// </summary>
	public class User32Api
	{
		/// <summary>
		/// Determines whether the specified window handle identifies an existing window.
		/// </summary>
		/// <param name="hWnd">A handle to the window to be tested.</param>
		/// <returns>true if the hwnd identify an existing window, or otherwise false.</returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool IsWindow(IntPtr hWnd);
		/// <summary>
		/// Retrieves the handle to the ancestor of the specified window.
		/// </summary>
		/// <param name="hwnd">A handle to the window whose ancestor is to be retrieved.</param>
		/// <param name="flags">The ancestor to be retrieved.</param>
		/// <returns>Returns window's specified ancestor.</returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr GetAncestor(IntPtr hwnd, GetAncestorFlags flags);
		/// <summary>
		/// Retrieves a handle to the specified window's parent or owner.
		/// </summary>
		/// <param name="hWnd">A handle to the window whose parent window handle is to be retrieved.</param>
		/// <returns>A handle to the parent window.</returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr GetParent(IntPtr hWnd);
		/// <summary>
		/// Retrieves a handle to a window that has the specified relationship (Z-Order or owner) to the specified window.
		/// </summary>
		/// <param name="hWnd">A handle to a window.</param>
		/// <param name="flags">The relationship between the specified window and the window whose handle is to be retrieved.</param>
		/// <returns>If the function succeeds, the return value is a window handle.</returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr GetWindow(IntPtr hWnd, GetWindowFlags flags);
		/// <summary>
		/// Retrieves a handle to the foreground window (the window with which the user is currently working). The system assigns 
		/// a slightly higher priority to the thread that creates the foreground window than it does to other threads.
		/// </summary>
		/// <returns>A handle to the foreground window.</returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr GetForegroundWindow();
		/// <summary>
		/// Retrieves the dimensions of the bounding rectangle of the specified window. The dimensions are given in 
		/// screen coordinates that are relative to the upper-left corner of the screen.
		/// </summary>
		/// <param name="hwnd">A handle to the window.</param>
		/// <param name="rect">A pointer to a <see cref="RECT"/> structure that receives the screen coordinates of the 
		/// upper-left and lower-right corners of the window.</param>
		/// <returns>If the function succeeds, the return value is true.</returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool GetWindowRect(IntPtr hwnd, out RECT rect);
		
		/// <summary>
		/// Calculates the intersection of two source rectangles.
		/// </summary>
		/// <param name="dst">The output rectangle.</param>
		/// <param name="src1">The first source rectangle.</param>
		/// <param name="src2">The second source rectangle.</param>
		/// <returns>If the rectangles intersect, the return value is true.</returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool IntersectRect(out RECT dst, [In] ref RECT src1, [In] ref RECT src2);
		/// <summary>
		/// Determines whether the specified structure is empty.
		/// </summary>
		/// <param name="rect">A pointer to a <see cref="RECT"/> structure that contains function the logical coordinates of the upper-left 
		/// and lower-right corners of the view's bounding rectangle.</param>
		/// <returns>If the structure is empty, the return value is true.</returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool IsRectEmpty ([In] ref RECT rect);

		/// <summary>
		/// Determines the visibility state of the specified window.
		/// </summary>
		/// <param name="hwnd">A handle to the window to be tested.</param>
		/// <returns>If the specified window, its parent window, its parent's parent window, and so forth, have the
		/// WS_VISIBLE style, the return value is nonzero. Otherwise, the return value is zero.</returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool IsWindowVisible(IntPtr hwnd);

		/// <summary>
		/// Retrieves the name of the class to which the specified window belongs.
		/// </summary>
		/// <param name="hwnd">A handle to the window and, indirectly, the class to which the window belongs.</param>
		/// <returns>The class name string.</returns>
		public static string GetClassName(IntPtr hwnd)
		{
			// The buffer holds 256 characters and its capacity is passed as the maximum count, so
			// a longer class name is cut off rather than overrunning the buffer.
			var b = new StringBuilder(256);
			// A zero return means the call failed, for example because the handle no longer names
			// a window, and the caller then gets an empty string instead of an exception.
			if (GetClassName(hwnd, b, b.Capacity) > 0)
			{
				return b.ToString();
			}

			// An empty result cannot be told apart from a failed lookup, so callers should treat
			// it as unknown rather than as a class name.
			return string.Empty;
		}

		/// <summary>
		/// Retrieves a handle to the top-level window whose class name and window name match the specified strings
		/// This function does not search child windows. This function does not perform a case-sensitive search.
		/// </summary>
		/// <param name="className">Points to a null-terminated string that specifies the class name.</param>
		/// <param name="windowName">Points to a null-terminated string that specifies the window name (the window's title).</param>
		/// <returns>If the function succeeds, the return value is a handle to the window that has the specified class name 
		/// and window name. Otherwise it returns null.</returns>
		[DllImport("user32.dll", SetLastError = true, CharSet=CharSet.Auto)]
		public static extern IntPtr FindWindow(string className, string windowName);

		/// <summary>
		/// Delegate used by <see cref="EnumWindows"/>.
		/// </summary>
		/// <param name="hwnd">Handle to a top-level window.</param>
		/// <param name="lParam">The application-defined value given in EnumWindows.</param>
		/// <returns>To continue enumeration, must return true, otherwise return false.</returns>
		public delegate bool EnumWindowsDelegate(IntPtr hwnd, IntPtr lParam);
		/// <summary>
		/// Enumerates all top-level windows on the screen by passing the handle to each window, in turn, to an 
		/// application-defined callback function.
		/// </summary>
		/// <param name="enumProc">A pointer to an application-defined callback function.</param>
		/// <param name="lParam">An application-defined value to be passed to the callback function.</param>
		/// <returns>If the function succeeds, the return value is true.</returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool EnumWindows(EnumWindowsDelegate enumProc, IntPtr lParam);

		/// <summary>
		/// Retrieves the identifier of the thread that created the specified window and, optionally, the identifier of the
		/// process that created the window.
		/// </summary>
		/// <param name="hwnd">A handle to the window.</param>
		/// <param name="processId">A pointer to a variable that, if non-null, receives the identifier of the process that 
		/// created the window.</param>
		/// <returns>The identifier of the thread that created the window.</returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern uint GetWindowThreadProcessId(IntPtr hwnd, out uint processId);

		/// <summary>
		/// Retrieves the window region of a window. A window's window region determines the area within the window where 
		/// the system permits drawing. The system does not display any portion of a window that lies outside of the window 
		/// region.
		/// </summary>
		/// <param name="hwnd">A handle to the window whose window region is to be obtained.</param>
		/// <param name="hrgn">A handle to the region to be filled with the window region.</param>
		/// <returns>The return value indicates or represents the type of the region that the function obtains.</returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern RegionFlags GetWindowRgn(IntPtr hwnd, IntPtr hrgn);

		/// <summary>
		/// Retrieves the opacity for the specified layered window.
		/// </summary>
		/// <param name="hwnd">A handle to the layered window.</param>
		/// <param name="crKey">A pointer to a variable that receives the transparency color key to be used when composing 
		/// the layered window.</param>
		/// <param name="alpha">A pointer to a byte that receives the alpha blend value to be used when composing the 
		/// layered window.</param>
		/// <param name="flags">A pointer to a variable that receives LayeredWindowAttributesFlags values.</param>
		/// <returns>If the function succeeds, the return value is true.</returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool GetLayeredWindowAttributes(IntPtr hwnd, out uint crKey,out byte alpha, 
			out LayeredWindowAttributesFlags flags);

		#region Return Wrapper Functions
		/// <summary>
		/// Calls <see cref="GetWindowLongPtr32"/> on 32-bit systems and else <see cref="GetWindowLongPtr64"/>
		/// for 64-bit systems.
		/// </summary>
		public static IntPtr GetWindowLongPtr(IntPtr hwnd, GetWindowLongFlags flags)
		{
			// IntPtr.Size is 8 only in a 64-bit process, and only there does user32 export
			// GetWindowLongPtr; a 32-bit process must call GetWindowLong instead, or the entry
			// point lookup fails at the first call.
			if (IntPtr.Size == 8)
			{
				// The full 64-bit value is returned, so handle and pointer attributes keep their
				// upper bits.
				return GetWindowLongPtr64(hwnd, flags);
			}

			// In a 32-bit process the 32-bit result fits the IntPtr exactly, so callers can read
			// either path the same way.
			return GetWindowLongPtr32(hwnd, flags);
		}
		#endregion

		#region "Win32 External"
		/// <summary>
		/// Retrieves the name of the class to which the specified window belongs.
		/// </summary>
		/// <param name="hwnd">A handle to the window and, indirectly, the class to which the window belongs.</param>
		/// <param name="className">A string that receives the class name string.</param>
		/// <param name="maxCount">The length, in characters, of the buffer pointed to by the lpClassName parameter. </param>
		/// <returns>If the function succeeds, the return value is the number of characters copied to the buffer.</returns>
		[DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		private static extern int GetClassName(IntPtr hwnd, StringBuilder className, int maxCount);

		/// <summary>
		/// Retrieves the specified window attribute from the window.
		/// </summary>
		/// <param name="hwnd">A handle to the window.</param>
		/// <param name="flags">The attributes of the window to be retrieved.</param>
		/// <returns>If the function succeeds, the return value is the requested Window attribute.</returns>
		[DllImport("user32.dll", EntryPoint = "GetWindowLong")]
		private static extern IntPtr GetWindowLongPtr32(IntPtr hwnd, GetWindowLongFlags flags);
		/// <summary>
		/// Retrieves the specified window attribute from the window.
		/// </summary>
		/// <param name="hwnd">A handle to the window.</param>
		/// <param name="flags">The attributes of the window to be retrieved.</param>
		/// <returns>If the function succeeds, the return value is the requested Window attribute.</returns>
		[DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
		private static extern IntPtr GetWindowLongPtr64(IntPtr hwnd, GetWindowLongFlags flags);

		#region Event Hooks
		/// <summary>
		/// Delegate used by <see cref="SetWinEventHook"/> function.
		/// </summary>
		public delegate void WinEventDelegate(IntPtr eventHook, WinEventType eventType, IntPtr hwnd, int idObject, 
			int idChild, uint eventThread, uint eventTime);
		/// <summary>
		/// Sets an event hook function for a range of events.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr SetWinEventHook(WinEventType eventMin, WinEventType eventMax, 
			IntPtr hmodWinEventProc, WinEventDelegate winEventProc, uint processId, uint threadId, 
			WinEventHookFlags flags);

		/// <summary>
		/// Removes an event hook function created by a previous call to the <see cref="SetWinEventHook"/> function.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool UnhookWinEvent(IntPtr hWinEventHook);
		#endregion

		#region Desktop functions
		/// <summary>
		/// Opens the <see cref="OpenDesktopFlags.Input"/> desktop.
		/// </summary>
		/// <param name="flags">WS_VISIBLE to map the device surface for the desktop window. 
		/// WS_DISABLED to allocate a device surface for an inactive desktop window.</param>
		/// <param name="inherit">True to enable child processes to inherit the returned handle, or false otherwise.</param>
		/// <param name="desiredAccess">Specifies the access that the returned handle allows</param>
		/// <returns>Handle to the opened desktop.</returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr OpenInputDesktop(OpenDesktopFlags flags, bool inherit, OpenDesktopAccess desiredAccess);
		/// <summary>
		/// Closes an open handle to a desktop object.
		/// </summary>
		/// <param name="hDesktop">Handle to the desktop to close.</param>
		/// <returns>True if the function succeeds; otherwise, false.</returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool CloseDesktop(IntPtr hDesktop);
		/// <summary>
		/// Retrieves information about the specified desktop.
		/// </summary>
		/// <param name="hobj">Handle to the window station or desktop object for which to return information.</param>
		/// <param name="index">The object information to be returned.</param>
		/// <param name="info">Pointer to a buffer to receive the object information</param>
		/// <param name="length">Specifies the size, in bytes, of the buffer pointed to by the pvInfo parameter.</param>
		/// <param name="lengthNeeded">Pointer to a variable receives the number of bytes required to store the entire object information. 
		/// If this value is greater than the value of the nLength parameter, no information is copied to the pvInfo buffer.</param>
		/// <returns>True if the function succeeds; otherwise, false.</returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool GetUserObjectInformation(
			IntPtr hobj, 
			UserObjectInformation index,
			[Out] IntPtr info, 
			uint length, 
			out uint lengthNeeded);
		#endregion
		#endregion
	}
}
