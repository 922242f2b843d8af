using MediaEngine.Model;
using MediaEngine.RMEP;
using System;

// This file contains several partial extension methods that handle registering window handles
// for tracking purposes. We use AnyCPU as our platform target, and this poses certain challenges
// when passing window handles to the server, because their size may vary depending on the
// architecture. We handle this by sending the handles in 64-bit slots, regardless of architecture.

namespace MediaEngine.Model
{
    /// <summary>
    /// Window handles are sent as Int64 so that both 32 and 64 bit processes use the same field
    /// size.
    /// </summary>
    public static class WindowTracking
    {
        /// <summary>
        /// Call SetVideoWindowHandleEx on this object. Used to indicate to the Windows Monitor
        /// behavior what application window is holding the video for this call. This affects
        /// floating preview:video positioning and "no remote video" placeholders. Setting this
        /// to a valid application window handle also instructs the Windows Monitor to examine
        /// the geometry of that window, update it, and send its size and position information
        /// as AppWindowEvents (OnAppWindowPositionChanged etc.)
        /// 
        /// This Ex version of the call also sends the handle for the parent window. This
        /// will be used to provide a simulated WM_PAINT delivered to an allocated call window.
        /// </summary>
        /// <param name="call">The object to extend.</param>
        /// <param name="videoWindowHandle">The application window to track and examine.</param>
        /// <param name="videoWindowParent">The parent window for the window to track.</param>
        /// <param name="onSuccess">Callback when the operation successfully concludes.</param>
        /// <param name="onError">Callback if an error occurs.</param>
        public static void SetVideoWindowHandleEx(
            this MediaCall call,
            IntPtr videoWindowHandle,
            IntPtr videoWindowParent,
            SuccessHandler onSuccess = null,
            ErrorHandler onError = null
        )
        {
            // The handle is stored locally before the request is sent, so it is updated even if
            // the request later fails.
            call.VideoWindowHandle = videoWindowHandle;
            // ToInt64 widens a 32-bit handle without loss, so the wire value is always 64 bits.
            call.SendRequest(
                new CallSetVideoWindowHandleEx()
                {
                    CallID = call.CallID,
                    VideoWindowHandle = videoWindowHandle.ToInt64(),
                    VideoWindowParent = videoWindowParent.ToInt64()
                },
                onSuccess,
                onError
            );
        }
        
        /// <summary>
        /// Call SetPreviewWindowHandleEx on this object. Used to indicate to the Windows Monitor
        /// behavior what application window is holding the preview for this call. This affects
        /// floating preview positioning. Setting this to a valid application window handle also
        /// instructs the Windows Monitor to examine the geometry of that window, update it, and
        /// send its size and position information as AppWindowEvents (OnAppWindowPositionChanged
        /// etc.)
        /// </summary>
        /// <param name="call">The object to extend.</param>
        /// <param name="videoWindowHandle">The application window to track and examine.</param>
        /// <param name="videoWindowParent">The parent window for the window to track.</param>
        /// <param name="onSuccess">Callback when the operation successfully concludes.</param>
        /// <param name="onError">Callback if an error occurs.</param>
        public static void SetPreviewWindowHandleEx(
            this MediaCall call,
            IntPtr videoWindowHandle,
            IntPtr videoWindowParent,
            SuccessHandler onSuccess = null,
            ErrorHandler onError = null
        )
        {
            // The handle is stored locally before the request is sent, so it is updated even if
            // the request later fails.
            call.PreviewWindowHandle = videoWindowHandle;
            // Sends a separate request type from the video window call.
            call.SendRequest(
                new SetPreviewWindowHandleEx()
                {
                    CallID = call.CallID,
                    VideoWindowHandle = videoWindowHandle.ToInt64(),
                    VideoWindowParent = videoWindowParent.ToInt64()
                },
                onSuccess,
                onError
            );
        }

        /// <summary>
        /// Call AddEx on this object. Used to add a window handle to the generic list of windows
        /// that track spatial operations. As events (drag, etc) cause that handle to be
        /// repositioned, that positioning change will remote across this connection (see the
        /// AppWindowEvent class for positioning data that is passed.) Also sets the handle of the
        /// parent of the window, so that a simulated WM_PAINT can be delivered.
        /// </summary>
        /// <param name="windowHandles">The object to extend.</param>
        /// <param name="windowHandle">The application window handle to track.</param>
        /// <param name="videoWindowParent">The parent of the application window handle to track.</param>
        /// <param name="onSuccess">Callback when the operation successfully concludes.</param>
        /// <param name="onError">Callback if an error occurs.</param>
        public static void AddEx(
            this WindowHandles windowHandles,
            IntPtr windowHandle,
            IntPtr videoWindowParent,
            SuccessHandler onSuccess = null,
            ErrorHandler onError = null
        )
        {
            // The request carries no call ID; the window list is not tied to a single call.
            windowHandles.SendRequest(
                new WindowHandlesAddEx()
                {
                    WindowHandle = windowHandle.ToInt64(),
                    VideoWindowParent = videoWindowParent.ToInt64()
                },
                onSuccess,
                onError
            );
        }
        
        /// <summary>
        /// Invoke RemoveEx on this object. Used to remove an added window from the windows that
        /// track spatial behavior.
        /// </summary>
        /// <param name="windowHandles">The object to extend.</param>
        /// <param name="windowHandle">The application window handle to track.</param>
        /// <param name="onSuccess">Callback when the operation successfully concludes.</param>
        /// <param name="onError">Callback if an error occurs.</param>
        public static void RemoveEx(
            this WindowHandles windowHandles,
            IntPtr windowHandle,
            SuccessHandler onSuccess = null,
            ErrorHandler onError = null
        )
        {
            // Only the window handle is sent, and removal is matched on that handle.
            windowHandles.SendRequest(
                new WindowHandlesRemoveEx()
                {
                    WindowHandle = windowHandle.ToInt64()
                },
                onSuccess,
                onError
            );
        }

        /// <summary>
        /// Invokes SetAppWindowPositionEx on this object. Informs the Endpoint about the current
        /// physical size and position of the current application window and monitor that it is
        /// contained within. If the application window handle tracked by the SetVideoWindowHandleEx
        /// behavior is updated, this call should be used to set the initial geometry of that window.
        /// If the window is moved, or if the monitor the window is contained in is moved or
        /// scaled, you can update the geometry of the window by re-invoking this call with
        /// updated information.
        /// </summary>
        /// <param name="endpoint">The object to extend.</param>
        /// <param name="videoWindowHandle">The application window handle.</param>
        /// <param name="videoWindowLeft">Left edge of the window rect in physical coordinates.</param>
        /// <param name="videoWindowTop">Top edge of the window rect in physical coordinates.</param>
        /// <param name="videoWindowRight">Right edge of the window rect in physical coordinates.</param>
        /// <param name="videoWindowBottom">Bottom edge of the window rect in physical coordinates.</param>
        /// <param name="videoWindowRegionData">Contents of the clip rect list for the window on return of the GetWindowRgn.</param>
        /// <param name="screenLeft">The left edge of the monitor rect in physical coordinates.</param>
        /// <param name="screenTop">The top edge of the monitor rect in physical coordinates.</param>
        /// <param name="screenRight">The right edge of the monitor rect in physical coordinates.</param>
        /// <param name="screenBottom">The bottom edge of the monitor rect in physical coordinates.</param>
        /// <param name="parentWindowLeft">The left of the parent window rect in physical coordinates.</param>
        /// <param name="parentWindowTop">The top edge of the parent window rect in physical coordinates.</param>
        /// <param name="parentWindowRight">The right edge of the parent window rect in physical coordinates.</param>
        /// <param name="parentWindowBottom">The bottom edge of the parent window rect in physical coordinates.</param>
        /// <param name="onSuccess">Callback when the operation successfully concludes.</param>
        /// <param name="onError">Callback if an error occurs.</param>
        public static void SetAppWindowPosition(
            this Endpoint endpoint,
            IntPtr videoWindowHandle,
            int videoWindowLeft,
            int videoWindowTop,
            int videoWindowRight,
            int videoWindowBottom,
            string videoWindowRegionData,
            int screenLeft,
            int screenTop,
            int screenRight,
            int screenBottom,
            int parentWindowLeft,
            int parentWindowTop,
            int parentWindowRight,
            int parentWindowBottom,
            SuccessHandler onSuccess = null,
            ErrorHandler onError = null
        )
        {
            // CheckVersion selects the payload by server version. At 2.4 the Ex payload also
            // carries the screen and parent rects. Below 2.4 those arguments are dropped, but both
            // payloads use the same request name.
            endpoint.SendRequest(
                RmepObject.CheckVersion("2.4", null)
                   ? (object)new AppWindowPositionEx()
                    {
                        // The rect values are passed through unchanged and are not validated;
                        // right and bottom are edges, not width and height.
                        VideoWindowHandle = videoWindowHandle.ToInt64(),
                        VideoWindowLeft = videoWindowLeft,
                        VideoWindowTop = videoWindowTop,
                        VideoWindowRight = videoWindowRight,
                        VideoWindowBottom = videoWindowBottom,
                        VideoWindowRegionData = videoWindowRegionData,
                        ScreenLeft = screenLeft,
                        ScreenTop = screenTop,
                        ScreenRight = screenRight,
                        ScreenBottom = screenBottom,
                        ParentWindowLeft = parentWindowLeft,
                        ParentWindowTop = parentWindowTop,
                        ParentWindowRight = parentWindowRight,
                        ParentWindowBottom = parentWindowBottom
                    }
                    : new AppWindowPosition()
                    {
                        VideoWindowHandle = videoWindowHandle.ToInt64(),
                        VideoWindowLeft = videoWindowLeft,
                        VideoWindowTop = videoWindowTop,
                        VideoWindowRight = videoWindowRight,
                        VideoWindowBottom = videoWindowBottom,
                        VideoWindowRegionData = videoWindowRegionData
                    }
                ,
                onSuccess,
                onError
            );
        }

        /// <summary>
        /// Invokes SetAppWindowClientPositionEx on this object. Informs the Endpoint about the
        /// current physical size and position of the application window and monitor that it is
        /// contained within. The geometry information for current video window handle can is
        /// updated by invoking this call. The operation of this route is similar to
        /// SetAppWindowPositionEx, however it also simulates a WM_PAINT message delivered to the
        /// parent window contained in this structure. All other information is the same as
        /// calling the SetAppWindowPositionEx call.
        /// </summary>
        /// <param name="endpoint">The object to extend.</param>
        /// <param name="videoWindowHandle">The application window handle.</param>
        /// <param name="videoWindowLeft">Left edge of the window rect in physical coordinates.</param>
        /// <param name="videoWindowTop">Top edge of the window rect in physical coordinates.</param>
        /// <param name="videoWindowRight">Right edge of the window rect in physical coordinates.</param>
        /// <param name="videoWindowBottom">Bottom edge of the window rect in physical coordinates.</param>
        /// <param name="videoWindowRegionData">Contents of the clip rect list for the window on return of the GetWindowRgn.</param>
        /// <param name="screenLeft">The left edge of the monitor rect in physical coordinates.</param>
        /// <param name="screenTop">The top edge of the monitor rect in physical coordinates.</param>
        /// <param name="screenRight">The right edge of the monitor rect in physical coordinates.</param>
        /// <param name="screenBottom">The bottom edge of the monitor rect in physical coordinates.</param>
        /// <param name="parentWindowLeft">The left of the parent window rect in physical coordinates.</param>
        /// <param name="parentWindowTop">The top edge of the parent window rect in physical coordinates.</param>
        /// <param name="parentWindowRight">The right edge of the parent window rect in physical coordinates.</param>
        /// <param name="parentWindowBottom">The bottom edge of the parent window rect in physical coordinates.</param>
        /// <param name="onSuccess">Callback when the operation successfully concludes.</param>
        /// <param name="onError">Callback if an error occurs.</param>
        public static void SetAppWindowClientPosition(
            this Endpoint endpoint,
            IntPtr videoWindowHandle,
            int videoWindowLeft,
            int videoWindowTop,
            int videoWindowRight,
            int videoWindowBottom,
            string videoWindowRegionData,
            int screenLeft,
            int screenTop,
            int screenRight,
            int screenBottom,
            int parentWindowLeft,
            int parentWindowTop,
            int parentWindowRight,
            int parentWindowBottom,
            SuccessHandler onSuccess = null,
            ErrorHandler onError = null
        )
        {
            // The same version switch as SetAppWindowPosition. Older servers receive only the
            // window rect and region data.
            endpoint.SendRequest(
                RmepObject.CheckVersion("2.4", null)
                   ? (object)new AppWindowClientPositionEx()
                    {
                        // The rect values are passed through unchanged, with no ordering check
                        // between left and right or top and bottom.
                        VideoWindowHandle = videoWindowHandle.ToInt64(),
                        VideoWindowLeft = videoWindowLeft,
                        VideoWindowTop = videoWindowTop,
                        VideoWindowRight = videoWindowRight,
                        VideoWindowBottom = videoWindowBottom,
                        VideoWindowRegionData = videoWindowRegionData,
                        ScreenLeft = screenLeft,
                        ScreenTop = screenTop,
                        ScreenRight = screenRight,
                        ScreenBottom = screenBottom,
                        ParentWindowLeft = parentWindowLeft,
                        ParentWindowTop = parentWindowTop,
                        ParentWindowRight = parentWindowRight,
                        ParentWindowBottom = parentWindowBottom
                    }
                    : new AppWindowClientPosition()
                    {
                        VideoWindowHandle = videoWindowHandle.ToInt64(),
                        VideoWindowLeft = videoWindowLeft,
                        VideoWindowTop = videoWindowTop,
                        VideoWindowRight = videoWindowRight,
                        VideoWindowBottom = videoWindowBottom,
                        VideoWindowRegionData = videoWindowRegionData
                    }
                ,
                onSuccess,
                onError
            );
        }
    }
}
