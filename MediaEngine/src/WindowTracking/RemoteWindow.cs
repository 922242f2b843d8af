using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MediaEngine.Logging;
using MediaEngine.Model;
using MediaEngine.RMEP;
using MediaEngine.Utils;

namespace MediaEngine.WindowTracking
{
    /// <summary>
    /// Base of the video surfaces the Media Engine draws over: watches the video window and the
    /// windows around it with WinEvent hooks and sends the window's geometry (window, monitor and
    /// parent rectangles and its visible region) to the endpoint whenever it changes.
    /// </summary>
    public abstract class RemoteWindow
    {
        private static Logger logger = new Logger(typeof(RemoteWindow));

        /// <summary>
        /// Which windows cut the visible region of the video window: All also removes the parts
        /// covered by windows above its top level window; TopLevelOnly clips it by its ancestors
        /// alone.
        /// </summary>
        public enum ClippingMode
        {
            All,
            TopLevelOnly
        }

        private const int OBJID_WINDOW = 0;
        private const int CHILDID_SELF = 0;
        private const long WS_EX_TRANSPARENT = 0x00000020;
        private const long WS_EX_LAYERED = 0x00080000;

        /// <summary>
        /// The event ranges hooked while monitoring; each pair is a minimum and a maximum.
        /// </summary>
        private static readonly WinEventType[][] hookedEvents =
        {
            new[] { WinEventType.EVENT_SYSTEM_FOREGROUND, WinEventType.EVENT_SYSTEM_FOREGROUND },
            new[] { WinEventType.EVENT_SYSTEM_MINIMIZESTART, WinEventType.EVENT_SYSTEM_MINIMIZEEND },
            new[] { WinEventType.EVENT_OBJECT_DESTROY, WinEventType.EVENT_OBJECT_REORDER },
            new[] { WinEventType.EVENT_OBJECT_LOCATIONCHANGE, WinEventType.EVENT_OBJECT_LOCATIONCHANGE },
            new[] { WinEventType.EVENT_OBJECT_PARENTCHANGE, WinEventType.EVENT_OBJECT_PARENTCHANGE },
            new[] { WinEventType.EVENT_OBJECT_CLOAKED, WinEventType.EVENT_OBJECT_UNCLOAKED }
        };

        protected IntPtr videoWindowHWND;
        protected bool seamlessMode;

        private Endpoint endpoint;
        private IntPtr parentWindowHWND;
        private ClippingMode clippingMode;
        private List<IntPtr> hooks = new List<IntPtr>();
        /// <summary>
        /// The native hooks keep only a function pointer, so the delegate is pinned while they are
        /// installed.
        /// </summary>
        private GCHandle winEventHandler;
        /// <summary>
        /// The last geometry sent, so an event that changes nothing sends nothing; null until the
        /// first report after StartMonitoring.
        /// </summary>
        private string lastGeometry;

        /// <summary>
        /// Logs the window a subclass is about to set up; the fields keep the window being
        /// monitored until StartMonitoring takes over the new one.
        /// </summary>
        protected void InitializeBaseRemoteWindow(IntPtr videoWindowHWND, RmepClient client)
        {
            logger.MethodEnter("HWND = " + videoWindowHWND + (client != null ? ", client " + client.Status : ""));
        }

        /// <summary>
        /// Returns the handle if it names an existing window, otherwise zero.
        /// </summary>
        protected IntPtr ValidateWindow(IntPtr hwnd)
        {
            if (hwnd != IntPtr.Zero && !User32Api.IsWindow(hwnd))
            {
                logger.Error("Not a window: " + hwnd);
                return IntPtr.Zero;
            }
            return hwnd;
        }

        /// <summary>
        /// The window whose client area holds the video window (its owner for a top level window).
        /// </summary>
        protected static IntPtr GetParentWindow(IntPtr hwnd)
        {
            return hwnd == IntPtr.Zero ? IntPtr.Zero : User32Api.GetParent(hwnd);
        }

        /// <summary>
        /// The terminal's seamless flag: in seamless mode the terminal shows each top level window
        /// on its own, so windows above the video's top level window do not clip it.
        /// </summary>
        protected bool GetSeamlessMode(RmepClient client)
        {
            return client != null && client.SeamlessMode;
        }

        /// <summary>
        /// Tells the engine about the video window; by default restarts monitoring with the same
        /// endpoint and clipping mode.
        /// </summary>
        protected virtual void TryStart(IntPtr videoWindow, IntPtr parentWindow, bool seamlessMode)
        {
            Endpoint current = endpoint;
            StopMonitoring();
            if (current != null)
            {
                StartMonitoring(current, videoWindow, parentWindow, clippingMode, seamlessMode);
            }
        }

        /// <summary>
        /// The video window was moved to another parent window.
        /// </summary>
        protected virtual void OnParentChanged(IntPtr parentWindow)
        {
            TryStart(videoWindowHWND, parentWindow, seamlessMode);
        }

        /// <summary>
        /// The video surface goes away: the engine forgets the window and monitoring stops.
        /// </summary>
        public abstract void Terminate();

        /// <summary>
        /// Hooks the window events on the calling thread, which needs a message loop for them to
        /// arrive, and sends the initial geometry.
        /// </summary>
        protected void StartMonitoring(Endpoint endpoint, IntPtr videoWindow, IntPtr parentWindow, ClippingMode clippingMode, bool seamlessMode)
        {
            logger.MethodEnter("HWND = " + videoWindow + " parent = " + parentWindow + " " + clippingMode + (seamlessMode ? " seamless" : ""));

            this.endpoint = endpoint;
            this.videoWindowHWND = videoWindow;
            this.parentWindowHWND = parentWindow;
            this.clippingMode = clippingMode;
            this.seamlessMode = seamlessMode;
            lastGeometry = null;

            if (videoWindow == IntPtr.Zero)
                return;

            User32Api.WinEventDelegate handler = new User32Api.WinEventDelegate(HandleEvents);
            winEventHandler = GCHandle.Alloc(handler);
            foreach (WinEventType[] range in hookedEvents)
            {
                IntPtr hook = User32Api.SetWinEventHook(range[0], range[1], IntPtr.Zero, handler, 0, 0, WinEventHookFlags.WINEVENT_OUTOFCONTEXT);
                if (hook == IntPtr.Zero)
                    logger.Error("SetWinEventHook failed for " + range[0]);
                else
                    hooks.Add(hook);
            }

            SendGeometry();
        }

        /// <summary>
        /// Removes the hooks; nothing is sent until the next StartMonitoring.
        /// </summary>
        protected void StopMonitoring()
        {
            foreach (IntPtr hook in hooks)
            {
                User32Api.UnhookWinEvent(hook);
            }
            hooks.Clear();
            if (winEventHandler.IsAllocated)
            {
                winEventHandler.Free();
            }
        }

        private void HandleEvents(IntPtr eventHook, WinEventType eventType, IntPtr hwnd, int idObject, int idChild, uint eventThread, uint eventTime)
        {
            if (idObject != OBJID_WINDOW || idChild != CHILDID_SELF || hwnd == IntPtr.Zero || hooks.Count == 0)
                return;

            try
            {
                if (hwnd == videoWindowHWND)
                {
                    if (eventType == WinEventType.EVENT_OBJECT_DESTROY)
                    {
                        logger.Debug("Video window destroyed: " + hwnd);
                        StopMonitoring();
                        return;
                    }
                    if (eventType == WinEventType.EVENT_OBJECT_PARENTCHANGE)
                    {
                        IntPtr parent = GetParentWindow(hwnd);
                        if (parent != parentWindowHWND)
                        {
                            logger.Debug("Parent window changed: " + parentWindowHWND + " -> " + parent);
                            OnParentChanged(parent);
                            return;
                        }
                    }
                }
                SendGeometry();
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        /// <summary>
        /// Sends the window, monitor and parent rectangles with the visible region when they
        /// differ from the last ones sent: the first report sets the geometry, later ones also
        /// make the engine repaint the parent window.
        /// </summary>
        private void SendGeometry()
        {
            RECT window;
            if (endpoint == null || !User32Api.GetWindowRect(videoWindowHWND, out window))
                return;

            RECT parent;
            if (parentWindowHWND == IntPtr.Zero || !User32Api.GetWindowRect(parentWindowHWND, out parent))
            {
                parent = new RECT();
            }
            System.Drawing.Rectangle screen = Screen.FromHandle(videoWindowHWND).Bounds;
            string region = GetVisibleRegionData(window);

            string geometry = string.Join(",", window.Left, window.Top, window.Right, window.Bottom, region,
                screen.Left, screen.Top, screen.Right, screen.Bottom, parent.Left, parent.Top, parent.Right, parent.Bottom);
            if (geometry == lastGeometry)
                return;
            bool initial = lastGeometry == null;
            lastGeometry = geometry;

            if (initial)
            {
                endpoint.SetAppWindowPosition(videoWindowHWND, window.Left, window.Top, window.Right, window.Bottom, region,
                    screen.Left, screen.Top, screen.Right, screen.Bottom, parent.Left, parent.Top, parent.Right, parent.Bottom);
            }
            else
            {
                endpoint.SetAppWindowClientPosition(videoWindowHWND, window.Left, window.Top, window.Right, window.Bottom, region,
                    screen.Left, screen.Top, screen.Right, screen.Bottom, parent.Left, parent.Top, parent.Right, parent.Bottom);
            }
        }

        /// <summary>
        /// The part of the video window that can be seen, relative to its upper-left corner, as
        /// the RGNDATA buffer of GetRegionData in base64: the window rectangle cut by its own
        /// window region and its ancestors, and in ClippingMode.All outside seamless mode by the
        /// visible windows above its top level window. A hidden or cloaked window has no rectangles.
        /// </summary>
        private string GetVisibleRegionData(RECT window)
        {
            IntPtr region = IntPtr.Zero;
            IntPtr windowRegion = Gdi32Api.CreateRectRgn(0, 0, 0, 0);
            try
            {
                IntPtr topLevel = User32Api.GetAncestor(videoWindowHWND, GetAncestorFlags.GA_ROOT);
                if (!User32Api.IsWindowVisible(videoWindowHWND) || DwmApi.IsWindowCloaked(topLevel))
                {
                    region = Gdi32Api.CreateRectRgn(0, 0, 0, 0);
                    return ToRegionData(region);
                }

                // Child windows are clipped by each ancestor up to the top level window.
                RECT visible = window;
                for (IntPtr ancestor = User32Api.GetAncestor(videoWindowHWND, GetAncestorFlags.GA_PARENT);
                     ancestor != IntPtr.Zero && videoWindowHWND != topLevel;
                     ancestor = User32Api.GetAncestor(ancestor, GetAncestorFlags.GA_PARENT))
                {
                    RECT ancestorRect;
                    if (User32Api.GetWindowRect(ancestor, out ancestorRect))
                    {
                        User32Api.IntersectRect(out visible, ref visible, ref ancestorRect);
                    }
                    if (ancestor == topLevel)
                        break;
                }
                region = Gdi32Api.CreateRectRgnIndirect(ref visible);

                // A window region is relative to the window's upper-left corner.
                if (User32Api.GetWindowRgn(videoWindowHWND, windowRegion) != RegionFlags.Error)
                {
                    Gdi32Api.OffsetRgn(windowRegion, window.Left, window.Top);
                    Gdi32Api.CombineRgn(region, region, windowRegion, CombineRgnMode.And);
                }

                if (clippingMode == ClippingMode.All && !seamlessMode && !User32Api.IsRectEmpty(ref visible))
                {
                    for (IntPtr above = User32Api.GetWindow(topLevel, GetWindowFlags.GW_HWNDPREV);
                         above != IntPtr.Zero;
                         above = User32Api.GetWindow(above, GetWindowFlags.GW_HWNDPREV))
                    {
                        RECT aboveRect, covered;
                        if (!CoversOthers(above) || !User32Api.GetWindowRect(above, out aboveRect) ||
                            !User32Api.IntersectRect(out covered, ref visible, ref aboveRect))
                            continue;
                        IntPtr cover = Gdi32Api.CreateRectRgnIndirect(ref covered);
                        Gdi32Api.CombineRgn(region, region, cover, CombineRgnMode.Diff);
                        Gdi32Api.DeleteObject(cover);
                    }
                }

                Gdi32Api.OffsetRgn(region, -window.Left, -window.Top);
                return ToRegionData(region);
            }
            finally
            {
                if (region != IntPtr.Zero)
                    Gdi32Api.DeleteObject(region);
                Gdi32Api.DeleteObject(windowRegion);
            }
        }

        /// <summary>
        /// A window hides what lies below it unless it is invisible, cloaked, click-through or a
        /// fully transparent layered window.
        /// </summary>
        private static bool CoversOthers(IntPtr hwnd)
        {
            if (!User32Api.IsWindowVisible(hwnd) || DwmApi.IsWindowCloaked(hwnd))
                return false;

            long exStyle = User32Api.GetWindowLongPtr(hwnd, GetWindowLongFlags.GWL_EXSTYLE).ToInt64();
            if ((exStyle & WS_EX_TRANSPARENT) != 0)
                return false;

            uint colorKey;
            byte alpha;
            LayeredWindowAttributesFlags flags;
            if ((exStyle & WS_EX_LAYERED) != 0 &&
                User32Api.GetLayeredWindowAttributes(hwnd, out colorKey, out alpha, out flags) &&
                (flags & LayeredWindowAttributesFlags.LWA_ALPHA) != 0 && alpha == 0)
                return false;

            return true;
        }

        private static string ToRegionData(IntPtr region)
        {
            int size = Gdi32Api.GetRegionData(region, 0, IntPtr.Zero);
            if (size <= 0)
                return string.Empty;

            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                if (Gdi32Api.GetRegionData(region, size, buffer) == 0)
                    return string.Empty;
                byte[] data = new byte[size];
                Marshal.Copy(buffer, data, 0, size);
                return Convert.ToBase64String(data);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
