using System;
using System.Linq;
using MediaEngine.Model;
using MediaEngine.Logging;

namespace MediaEngine.WindowTracking
{
	/// <summary>
	/// Remote preview video surface.
	/// </summary>
	public class RemotePreviewWindow : RemoteWindow
	{
		static Logger logger = new Logger(typeof(RemotePreviewWindow));

		MediaCall mediaCall;

		/// <summary>
		/// Initializes the MediaCall and window.
		/// </summary>
		/// <param name="mediaCall">The mediaCall tht this window correspondes to.</param>
		/// <param name="videoWindowHWND">The mediacall video preview window.</param>
		/// <param name="client">The remote client that corresponds to the interactor of the RemoteWindow.</param>
		public void Initialize(MediaCall mediaCall, IntPtr videoWindowHWND, RMEP.RmepClient client)
		{
			// Skips a null call, and also skips a repeat of the same call with the same window
			// handle. The && binds tighter than ||, so both must match for that skip.
			if (mediaCall == null || mediaCall == this.mediaCall && videoWindowHWND == this.videoWindowHWND )
			{
				//  Don't do anything
				return;
			}
            InitializeBaseRemoteWindow(videoWindowHWND, client);
			logger.MethodEnter("Call ID = " + mediaCall.CallID + " HWND = " + videoWindowHWND.ToString());

			// The handle may be replaced here, so everything after this point uses the validated
			// value rather than the one passed in.
			videoWindowHWND = ValidateWindow(videoWindowHWND);

			this.mediaCall = mediaCall;				

            TryStart( videoWindowHWND, GetParentWindow(videoWindowHWND), GetSeamlessMode( client ) );
		}

        protected override void TryStart( IntPtr videoWindow, IntPtr parentWindow, bool seamlessMode )
        {
            // The first callback runs once the top level window is found; the second runs when
            // setting the handle fails.
            MediaEngine.Model.WindowTracking.SetPreviewWindowHandleEx(mediaCall, videoWindow, parentWindow,
                (sender) =>
                {
                    // Top level window found, start monitoring
                    StopMonitoring();

                    StartMonitoring(mediaCall.Owner.Owner, videoWindow, parentWindow, ClippingMode.All, seamlessMode );
                },
                (sender, error, errorInfo) =>
                {
                    // A zero handle means the client has closed the window, so retrying could
                    // never succeed.
                    if ( videoWindow == IntPtr.Zero )
                    {
                        // client terminated window. don't retry
                        return;
                    }
                    TimeSpan delay = new TimeSpan(0, 0, 0, 0, 500);
                    logger.Debug("SetPreviewWindowHandleEx error. Retry in " + delay);

                    // Retry on Failure in half a second. 
                    System.Windows.Threading.DispatcherTimer timer = MediaEngine.Utils.CallDispatcher.Default.CreateTimer( delay );
                    // The timer fires only once. Each failure creates its own timer and stops it
                    // on the first tick, so retries keep going every 500 ms until a call succeeds.
                    timer.Tick += new EventHandler((source, args) =>
                    {
                        timer.Stop();
                        TryStart(videoWindow, parentWindow, seamlessMode );
                    });
                    timer.Start();
                }
                );
        }

        protected override void OnParentChanged( IntPtr parentWindow )
        {
            TryStart(videoWindowHWND, parentWindow, seamlessMode );
        }

		/// <summary>
		/// The control had been moved to another window or disposed. 
		/// Dispose the window tracker and the MediaCall window.
		/// </summary>
		public override void Terminate()
		{
			logger.MethodEnter();

			if (mediaCall != null)
			{
				// Passing zero handles with no callbacks detaches the preview from the call.
				MediaEngine.Model.WindowTracking.SetPreviewWindowHandleEx(mediaCall, IntPtr.Zero, IntPtr.Zero, null, null);
			}
			StopMonitoring();
		}

	}
}
