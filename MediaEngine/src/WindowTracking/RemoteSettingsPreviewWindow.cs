using System;
using MediaEngine.Logging;
using MediaEngine.Model;
using MediaEngine.RMEP;

namespace MediaEngine.WindowTracking
{
    /// <summary>
    /// Remote settings preview video surface.
    /// </summary>
    public class RemoteSettingsPreviewWindow : RemoteWindow
    {
        static Logger logger = new Logger(typeof(RemotePreviewWindow));

        WindowHandles windowHandles;

        /// <summary>
        /// Initializes the window handles and window.
        /// </summary>
        /// <param name="windowHandles">A WindowHandles object that holds the video HWND.</param>
        /// <param name="videoWindowHWND">The mediacall video preview window.</param>
        /// <param name="client">The remote client that corresponds to the interactor of the RemoteWindow.</param>
        public void Initialize(WindowHandles windowHandles, IntPtr videoWindowHWND, RMEP.RmepClient client)
        {
            // Re-initializing with the same handle is ignored. A different handle, even zero, goes
            // on and replaces the current one.
            if (windowHandles == null || videoWindowHWND == this.videoWindowHWND)
            {
                //  Don't do anything
                return;
            }
            InitializeBaseRemoteWindow(videoWindowHWND, client);
            logger.MethodEnter("HWND = " + videoWindowHWND.ToString());

            if (this.videoWindowHWND != IntPtr.Zero && this.windowHandles != null)
            {
                // The old handle is removed using the new windowHandles object, not the one stored
                // earlier.
                MediaEngine.Model.WindowTracking.RemoveEx(windowHandles, this.videoWindowHWND, null, null);
            }

            this.windowHandles = windowHandles;
            // A zero handle only removes the old window; nothing is added and the existing
            // monitoring is left as it was.
            if (videoWindowHWND != IntPtr.Zero)
            {
                IntPtr parentWindow = GetParentWindow(videoWindowHWND);
                MediaEngine.Model.WindowTracking.AddEx(this.windowHandles, videoWindowHWND, parentWindow, null, null);

                StopMonitoring();

                // Settings previews clip against the top level window only, unlike call previews,
                // which clip against all windows.
                StartMonitoring(this.windowHandles.Owner.Owner, videoWindowHWND, parentWindow, ClippingMode.TopLevelOnly, GetSeamlessMode( client ) );
            }
        }


        /// <summary>
        /// The control had been moved to another window or disposed. 
        /// Dispose the window tracker and remove the video window.
        /// </summary>
        public override void Terminate()
        {
            logger.MethodEnter();

            if (windowHandles != null && videoWindowHWND != IntPtr.Zero)
            {
                MediaEngine.Model.WindowTracking.RemoveEx(windowHandles, videoWindowHWND, null, null);
            }

            StopMonitoring();
        }
    }
}
