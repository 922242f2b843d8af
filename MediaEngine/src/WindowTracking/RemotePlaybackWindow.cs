using MediaEngine.Utils;
using MediaEngine.Logging;
using System;

namespace MediaEngine.WindowTracking
{
    /// <summary>
    /// This implementation of the RemoteWindow class is used for videos
    /// tha have been sent for remote playback from a server VM to an end
    /// point.
    /// </summary>
    public class RemotePlaybackWindow : RemoteWindow
    {
        private static Logger logger = new Logger(typeof(RemotePlaybackWindow));

        private Model.MediaCall mediaCall;

        /// <summary>
        /// Sets up a remote playback window
        /// </summary>
        /// <param name="mediaCall">Media call</param>
        /// <param name="videoWindowHWND">Video window handle</param>
        /// <param name="client">RMEP client</param>
        public void Initialize(Model.MediaCall mediaCall, IntPtr videoWindowHWND, RMEP.RmepClient client)
        {
            // Skips re-initialization when neither the call nor the window has changed, so the
            // tracking is not restarted for nothing.
            if (mediaCall == null || (mediaCall == this.mediaCall && videoWindowHWND == this.videoWindowHWND))
            {
                return;
            }
            this.InitializeBaseRemoteWindow(videoWindowHWND, client);

            logger.MethodEnter($"Call ID = {mediaCall.CallID} HWND = {videoWindowHWND.ToString()}");

            videoWindowHWND = ValidateWindow(videoWindowHWND);
            this.mediaCall = mediaCall;

            TryStart(videoWindowHWND, RemoteWindow.GetParentWindow(videoWindowHWND), GetSeamlessMode(client));
        }

        /// <summary>
        /// This override is used to report the new parent window handle.
        /// </summary>
        /// <param name="videoWindow">Video window handle</param>
        /// <param name="parentWindow">Parent window handle</param>
        /// <param name="seamlessMode">Seemless mode</param>
        protected override void TryStart(IntPtr videoWindow, IntPtr parentWindow, bool seamlessMode)
        {
            Model.WindowTracking.SetVideoWindowHandleEx(mediaCall, videoWindow, parentWindow,
                (RMEP.RmepObject sender) => 
                {
                    // Stops any earlier monitoring first, so that a changed parent or window never
                    // leaves two monitors running.
                    StopMonitoring(); // clear old monitoring

                    StartMonitoring(mediaCall.Owner.Owner, videoWindow, parentWindow, RemoteWindow.ClippingMode.All, seamlessMode);
                },
                (RMEP.RmepObject sender, RMEP.RmepError error, object errorInfo) =>
                {
                    // A zero window handle means Terminate is clearing the handle, so a failure
                    // here does not schedule a retry.
                    if (videoWindow == IntPtr.Zero)
                    {
                        return; // do not surprise with infinite retry on termination
                    }

                    // retry after 500 ms
                    TimeSpan delay = new TimeSpan(0, 0, 0, 0, 500);
                    logger.Debug($"SetVideoWindowHandleEx error. Retry in {delay}");

                    var timer = CallDispatcher.Default.CreateTimer(delay);
                    timer.Tick += (object source, EventArgs args) =>
                    {
                        // Stops the timer before retrying, so each failure leads to exactly one
                        // retry. The retries repeat every 500 ms until the call succeeds.
                        timer.Stop();
                        TryStart(videoWindow, parentWindow, seamlessMode);
                    };
                    timer.Start();
                });

        }

        protected override void OnParentChanged(IntPtr parentWindow)
        {
            // Reports the new parent again, so that the monitoring restarts against it.
            TryStart(videoWindowHWND, parentWindow, seamlessMode);
        }

        /// <summary>
        /// Stop tracking and cleanup.
        /// </summary>
        public override void Terminate()
        {
            logger.MethodEnter();

            if (mediaCall != null)
            {
                // Zero handles with no callbacks tell the other end to stop using the window.
                // Because the window is zero, any failure here does not start a retry.
                Model.WindowTracking.SetVideoWindowHandleEx(mediaCall, IntPtr.Zero, IntPtr.Zero, null, null);
            }
            StopMonitoring();
        }
    }
}
