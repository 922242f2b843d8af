using System;
using System.Drawing;
using System.Windows.Forms;
using MediaEngine.Logging;
using MediaEngine.Model;
using MediaEngine.RMEP;
using MediaEngine.WindowTracking;

namespace MediaEngine.UI
{
    /// <summary>
    /// Camera preview dialog: its video panel is handed to the Media Engine as a settings preview
    /// window, and the engine draws the camera picture over it while the dialog is open.
    /// </summary>
    public class VideoPreview : Form
    {
        private static readonly Logger logger = new Logger(typeof(VideoPreview));

        private Device device;
        private RmepClient client;
        private RemoteSettingsPreviewWindow previewWindow = new RemoteSettingsPreviewWindow();
        private Panel videoPanel;
        private Button btnClose;

        public VideoPreview(Device device, RmepClient client)
        {
            this.device = device;
            this.client = client;

            Text = device.Name;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(344, 290);

            videoPanel = new Panel { Location = new Point(12, 12), Size = new Size(320, 240), BackColor = Color.Black };
            btnClose = new Button { Location = new Point(257, 258), Size = new Size(75, 23), Text = "Close", DialogResult = DialogResult.Cancel };
            CancelButton = btnClose;
            Controls.AddRange(new Control[] { videoPanel, btnClose });

            Shown += VideoPreview_Shown;
            FormClosed += VideoPreview_FormClosed;
        }

        private void VideoPreview_Shown(object sender, EventArgs e)
        {
            logger.MethodEnter("Device: " + device.Name);
            try
            {
                previewWindow.Initialize(device.Owner.WindowHandles, videoPanel.Handle, client);
            }
            catch (Exception ex)
            {
                // Window tracking needs the Win32 window functions; without them the dialog stays
                // open with no picture.
                logger.Error("Cannot start the video preview", ex);
            }
        }

        private void VideoPreview_FormClosed(object sender, FormClosedEventArgs e)
        {
            previewWindow.Terminate();
        }
    }
}
