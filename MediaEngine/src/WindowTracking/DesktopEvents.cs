/*
 * Watches for switches of the input desktop through a WinEvent hook and raises OnDesktopLocked or
 * OnDesktopUnlocked when the lock state changes. The shared Instance owns the hook.
 * StartMonitoring installs it once, with an out-of-context callback kept alive by a GCHandle, and
 * StopMonitoring unhooks it and frees the handle. On each desktop-switch event, CheckDesktopLocked
 * opens the current input desktop and reads its name: "Default" counts as unlocked, any other name
 * or a failed open counts as locked, and an error gives null, which leaves the state unchanged.
 * The events fire only when the cached state actually changes.
 */
using MediaEngine.Logging;
using MediaEngine.Utils;
using System;
using System.Runtime.InteropServices;

namespace MediaEngine.WindowTracking
{
    /// <summary>
    /// Delegate for DesktopLocked event
    /// </summary>
    /// <param name="sender">The object that raised the event</param>
    public delegate void DesktopLockedEventHandler(DesktopEvents sender);
    /// <summary>
    /// Delegate for DesktopUnlocked event
    /// </summary>
    /// <param name="sender">The object that raised the event</param>
    public delegate void DesktopUnlockedEventHandler(DesktopEvents sender);

    /// <summary>
    /// Provides access to events on a local desktop
    /// </summary>
    public class DesktopEvents
    {
        private static Logger logger = new Logger(typeof(DesktopEvents));

        /// <summary>
        /// Raised when the desktop is secured
        /// </summary>
        public event DesktopLockedEventHandler OnDesktopLocked;
        /// <summary>
        /// Raised when the desktop is unsecured
        /// </summary>
        public event DesktopUnlockedEventHandler OnDesktopUnlocked;

        /// <summary>
        /// Debug helper. Issue the delegate list to the log.
        /// </summary>
        public void DebugCheckEventHandlers()
        {
            // Only OnDesktopUnlocked is inspected; OnDesktopLocked is not logged here.
            if (OnDesktopUnlocked == null)
            {
                logger.Debug("*** OnDesktopUnlocked: is null");
                return;
            }
            Delegate[] invocationList = OnDesktopUnlocked.GetInvocationList();
            if (invocationList == null || invocationList.Length == 0)
            {
                logger.Debug("*** OnDesktopUnlocked: no delegates");
                return;
            }

            logger.Debug("*** OnDesktopUnlocked delegates:");
            foreach (Delegate d in invocationList)
            {
                // Each delegate is logged as its method signature and its target, or "static" when
                // it has no target.
                logger.Debug("    " + ((d == null) ? "null" : (d.Method.ToString() + " of " + ((d.Target == null) ? "static" : d.Target.ToString()))));
            }
        }

        private static readonly DesktopEvents instance = new DesktopEvents();
        /// <summary>
        /// gets singleton instance of the DesktopEvents class
        /// </summary>
        public static DesktopEvents Instance { get { return instance; } }


        /// <summary>
        /// Nonzero while a hook is installed; StartMonitoring checks it so a second hook is never
        /// added.
        /// </summary>
        IntPtr hook = IntPtr.Zero;
        GCHandle winEventHandler; // to avoid delegate callback from being garbage collected

        /// <summary>
        /// Start monitoring secured desktop state changed
        /// </summary>
        public void StartMonitoring()
        {
            if (hook == IntPtr.Zero)
            {
                User32Api.WinEventDelegate delegateHandleEvents = new User32Api.WinEventDelegate(HandleEvents);
                // The handle keeps the delegate reachable for as long as the hook can call it;
                // StopMonitoring frees it.
                winEventHandler = GCHandle.Alloc(delegateHandleEvents);
                // Hooks only EVENT_SYSTEM_DESKTOPSWITCH for all processes and threads (the two
                // zeros). With WINEVENT_OUTOFCONTEXT the callback runs in this process, on the
                // thread that set the hook, which needs a message loop to receive it.
                hook = User32Api.SetWinEventHook(WinEventType.EVENT_SYSTEM_DESKTOPSWITCH,
                                                    WinEventType.EVENT_SYSTEM_DESKTOPSWITCH,
                                                    IntPtr.Zero,
                                                    delegateHandleEvents,
                                                    0,
                                                    0,
                                                    WinEventHookFlags.WINEVENT_OUTOFCONTEXT);
                logger.Debug("SetWinEventHook");
            }
        }

        /// <summary>
        /// Stop monitoring secured desktop state changed
        /// </summary>
        public void StopMonitoring()
        {
            // Both steps are guarded, so calling this twice or before StartMonitoring does no
            // extra work.
            if (hook != IntPtr.Zero)
            {
                User32Api.UnhookWinEvent(hook);
                hook = IntPtr.Zero;
            }
            if (winEventHandler.IsAllocated)
            {
                winEventHandler.Free();
            }
        }

        /// <summary>
        /// Starts false, so the first reading that reports locked raises OnDesktopLocked, while a
        /// first unlocked reading raises nothing.
        /// </summary>
        private bool locked = false;
        /// <summary>
        /// Current state of the local desktop
        /// </summary>
        public bool DesktopLocked { get { return locked; } }

        private void HandleEvents(IntPtr eventHook, WinEventType eventType, IntPtr hwnd, int idObject, int idChild, uint eventThread, uint eventTime)
        {
            if (eventType == WinEventType.EVENT_SYSTEM_DESKTOPSWITCH)
            {

                bool? isLocked = CheckDesktopLocked();
                // A null result, meaning the check failed, is ignored, and an unchanged state
                // raises no event.
                if ((isLocked.HasValue) && (locked != (bool)isLocked))
                {
                    locked = (bool)isLocked;
                    logger.Debug("Desktop is " + (locked ? "locked" : "unlocked"));

                    DebugCheckEventHandlers();

                    // Exactly one of the two events is raised per change, chosen by the new state.
                    if (locked)
                    {
                        if (OnDesktopLocked != null)
                        {
                            OnDesktopLocked(this);
                        }
                        else
                        {
                            logger.Error("OnDesktopLocked event handler is empty!");
                        }
                    }
                    else
                    {
                        if (OnDesktopUnlocked != null)
                        {
                            OnDesktopUnlocked(this);
                        }
                        else
                        {
                            logger.Error("OnDesktopUnlocked event handler is empty!");
                        }
                    }
                }
            }
        }

        private bool? CheckDesktopLocked()
        {
            logger.MethodEnter();

            IntPtr hDesktop = IntPtr.Zero;
            IntPtr nameBytePtr = IntPtr.Zero;
            try
            {
                hDesktop = User32Api.OpenInputDesktop(OpenDesktopFlags.DF_NONE, false, OpenDesktopAccess.DESKTOP_READOBJECTS | OpenDesktopAccess.DESKTOP_WRITEOBJECTS);
                // Any failure to open the input desktop is counted as locked.
                if (hDesktop == IntPtr.Zero)
                {
                    // If denied access, we are running on the secure desktop?
                    return true;
                }


                uint nameLength;
                // The first call passes no buffer and only asks for the length of the name in
                // bytes.
                User32Api.GetUserObjectInformation(hDesktop, UserObjectInformation.UOI_NAME,
                    IntPtr.Zero, 0, out nameLength);
                if (nameLength == 0)
                {
                    logger.Debug("GetUserObjectInformation returns length == 0");
                    return null;
                }
                // The buffer is sized from that length and released in the finally block.
                nameBytePtr = Marshal.AllocHGlobal((int)nameLength);
                if (!User32Api.GetUserObjectInformation(hDesktop, UserObjectInformation.UOI_NAME,
                    nameBytePtr, nameLength, out nameLength))
                {
                    logger.Debug("GetUserObjectInformation failed");
                    return null;
                }
                string desktop = Marshal.PtrToStringAnsi(nameBytePtr);

                // Only the name "Default" means unlocked; every other desktop name returns true.
                if (desktop != null && desktop.Equals("Default"))
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                logger.Error(e);
                return null;
            }
            finally
            {
                // Runs on every path, including the early returns and the catch, so the buffer and
                // the desktop handle are always released.
                if (nameBytePtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(nameBytePtr);
                }
                if (hDesktop != IntPtr.Zero)
                {
                    User32Api.CloseDesktop(hDesktop);
                }
            }
        }
    }
}
