using System;
using System.Windows.Forms;

using MediaEngine.Logging;
using MediaEngine.Model;
using MediaEngine.RMEP;

namespace MediaEngine.Utils
{
    /// <summary>
    /// Class to show video preview window
    /// </summary>
    public class VideoPreview
    {
        private static Logger logger = new Logger(typeof(VideoPreview));

        /// <summary>
        /// Lets a raw native window handle serve as the owner of a dialog.
        /// </summary>
        private class WindowWrapper : IWin32Window
        {
            private nint hwnd;
            public WindowWrapper(nint handle) { hwnd = handle; }

            public nint Handle
            {
                get { return hwnd; }
            }
        }

        /// <summary>
        /// Show Video Preview UI according to current report and selected device
        /// </summary>
        /// <param name="device"></param>
        /// <param name="parentWindow"></param>
        /// <param name="client"></param>
        public static void ShowVideoPreview(Device device, nint parentWindow, RmepClient client)
        {
            // Errors while creating or showing the dialog are logged, not passed to the caller.
            try
            {
                var videoUi = new UI.VideoPreview(device, client)
                {
                    StartPosition = FormStartPosition.CenterParent
                };
                // Shown modally and centered on the parent window, so this call blocks until the
                // preview closes.
                videoUi.ShowDialog( new WindowWrapper( parentWindow) );
            }
            catch (Exception ex)
            {
                logger.Error("Error showing video preview", ex);
            }
        }
    }
}
