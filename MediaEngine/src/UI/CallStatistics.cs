/*
 * Shows a fixed-size dialog with statistics for one media call and refreshes it on a timer made by
 * the call dispatcher from a five-second span. On each tick getActiveCallInfo picks a call from
 * the endpoint's call map and wraps its data in a NetworkInfo. RefreshTimerTick then writes
 * formatted values into three grids: per-media loss and rate figures, send-versus-receive details,
 * and one row per simulcast stream. The constructor fixes the row order, and the refresh writes by
 * that same row index, so the two must change together. Clicking the sent-resolution cell shows or
 * hides the simulcast grid, and Save writes all three grids to a text file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MediaEngine.Logging;
using MediaEngine.Model;
using MediaEngine.Properties;
using MediaEngine.Utils;
using MediaEngine.RMEP;

namespace MediaEngine.UI
{
    /// <summary>
    /// Read-only statistics dialog; it holds no call data of its own and rebuilds every shown value
    /// from the active call on each refresh.
    /// </summary>
    public class CallStatistics : Form
    {
        private static readonly Logger logger = new Logger(typeof(CallStatistics));
        /// <summary>
        /// Span passed to the dispatcher when the refresh timer is created.
        /// </summary>
        private static readonly TimeSpan RefreshTimeout = new TimeSpan(0, 0, 5);
        /// <summary>
        /// Relative deviation (10%) between nominal and actual values at or above which
        /// FormatFrameRate shows the actual value, and FormatBitRate does so when the actual value
        /// is higher.
        /// </summary>
        private const double ACTUAL_VALUE_THRESHOLD = 0.1;
        /// <summary>
        /// Appended after every cell when saving, including the last cell of a row.
        /// </summary>
        private const string CSV_SEPARATOR = "|";

        /// <summary>
        /// Set to null on closing, so a second FormClosing does not stop it again.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer refreshTimer;
        /// <summary>
        /// Static, so the shown or hidden state of the simulcast grid carries over to the next
        /// dialog opened in the same process.
        /// </summary>
        private static bool simulcastVisible = false;
        /// <summary>
        /// Extra height last added for the simulcast grid; RecalculateSize shifts the form only by
        /// the difference from this value, so repeated refreshes do not make the form keep growing.
        /// </summary>
        private int dynamicHeight;

        private IContainer components;
        private DataGridView gridAudioVideo;
        private DataGridView gridSendRecv;
        private Button btnSave;
        private Button btnClose;
        private DataGridView gridSimulcast;
        private DataGridViewTextBoxColumn colAVParam;
        private DataGridViewTextBoxColumn colAVAudio;
        private DataGridViewTextBoxColumn colAVVideo;
        private DataGridViewTextBoxColumn colAVTotal;
        private DataGridViewTextBoxColumn colSRParam;
        private DataGridViewTextBoxColumn colSRSend;
        private DataGridViewTextBoxColumn colSRReceive;
        private DataGridViewTextBoxColumn colSimCodec;
        private DataGridViewTextBoxColumn colSimResolution;
        private DataGridViewTextBoxColumn colSimFramerate;
        private DataGridViewTextBoxColumn colSimBitrate;
        private DataGridViewTextBoxColumn colSimQuality;
        private DataGridViewTextBoxColumn colSimParticipants;

        /// <summary>
        /// Builds the grids, fills them once right away, then starts periodic refreshes through the
        /// dispatcher's timer.
        /// </summary>
        public CallStatistics(CallDispatcher callDispatcher, RmepClient client)
        {
            InitializeComponent();

            // Only the label column is filled here; RefreshTimerTick writes the value columns of
            // these ten rows by position, in this exact order.
            gridAudioVideo.Rows.Add(new object[] { Resources.CallStats_ReceivePacketsLostP });
            gridAudioVideo.Rows.Add(new object[] { Resources.CallStats_ReceivePacketsLost });
            gridAudioVideo.Rows.Add(new object[] { Resources.CallStats_SendPacketsLostP });
            gridAudioVideo.Rows.Add(new object[] { Resources.CallStats_SendPacketsLost });
            gridAudioVideo.Rows.Add(new object[] { Resources.CallStats_LatePackets });
            gridAudioVideo.Rows.Add(new object[] { Resources.CallStats_DroppedPackets });
            gridAudioVideo.Rows.Add(new object[] { Resources.CallStats_SkippedFrames });
            gridAudioVideo.Rows.Add(new object[] { Resources.CallStats_JitterBufferSize });
            gridAudioVideo.Rows.Add(new object[] { Resources.CallStats_AverageDataSent });
            gridAudioVideo.Rows.Add(new object[] { Resources.CallStats_AverageDataReceived });

            // Five fixed rows; the refresh writes the fifth row's label column itself, leaving it
            // empty unless a G.722.1C codec is in use.
            gridSendRecv.Rows.Add(new object[] { Resources.CallStats_VideoFrameRate });
            gridSendRecv.Rows.Add(new object[] { Resources.CallStats_VideoResolution });
            gridSendRecv.Rows.Add(new object[] { Resources.CallStats_VideoCodec });
            gridSendRecv.Rows.Add(new object[] { Resources.CallStats_AudioCodec });
            gridSendRecv.Rows.Add(new object[] { Resources.CallStats_Polycom });

            this.gridSimulcast.Columns[0].HeaderText = Resources.CallStats_Simulcast_Codec;
            this.gridSimulcast.Columns[1].HeaderText = Resources.CallStats_Simulcast_Resolution;
            this.gridSimulcast.Columns[2].HeaderText = Resources.CallStats_Simulcast_Framerate;
            this.gridSimulcast.Columns[3].HeaderText = Resources.CallStats_Simulcast_Bitrate;
            this.gridSimulcast.Columns[4].HeaderText = Resources.CallStats_Simulcast_Quality;
            this.gridSimulcast.Columns[5].HeaderText = Resources.CallStats_Simulcast_Participants;

            // Filling once before the timer starts keeps the dialog from staying blank until the
            // first tick.
            RefreshTimerTick(this, null);
            refreshTimer = callDispatcher.CreateTimer(RefreshTimeout);
            refreshTimer.Tick += RefreshTimerTick;
            refreshTimer.Start();
        }

        /// <summary>
        /// Stops the refresh timer so its ticks no longer write into the grids of a dialog that is
        /// closing.
        /// </summary>
        private void CallStatistics_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (refreshTimer != null)
            {
                refreshTimer.Stop();
                refreshTimer = null;
            }
        }

        /// <summary>
        /// Skips calls whose offer/answer state is failed, finished or idle, and calls where
        /// neither audio nor video is active. It stops at the first remaining call whose audio is
        /// send-and-receive. Otherwise it keeps the last remaining call in the map's iteration
        /// order. With no such call, or a call without CallInfo, it wraps an empty CallInfo, so the
        /// grids show zero or empty values instead of failing.
        /// </summary>
        private NetworkInfo getActiveCallInfo()
        {
            MediaCalls calls = MediaEngineLibrary.Instance.Endpoint.MediaCalls;
            MediaCall activeCall = null;
            foreach (MediaCall call in calls.AsReadOnlyMap().Values)
            {
                if (call.OfferAnswerState == DVMediaCallOfferAnswerState.DVMCOAS_Failed ||
                    call.OfferAnswerState == DVMediaCallOfferAnswerState.DVMCOAS_Finished ||
                    call.OfferAnswerState == DVMediaCallOfferAnswerState.DVMCOAS_Idle)
                    continue;

                // An unset (default) media mode counts as inactive, just like an explicit inactive
                // mode.
                if ((call.AudioMode == DVMediaMode.DVMM_INACTIVE || call.AudioMode == default(DVMediaMode)) &&
                    (call.VideoMode == DVMediaMode.DVMM_INACTIVE || call.VideoMode == default(DVMediaMode)))
                    continue;

                activeCall = call;
                if (call.AudioMode == DVMediaMode.DVMM_SENDRECV)
                    break;
            }

            return new NetworkInfo(activeCall != null && activeCall.CallInfo != null ? activeCall.CallInfo : new CallInfo());
        }

        /// <summary>
        /// Rewrites every value cell from a fresh NetworkInfo. Each block writes Audio, Video and
        /// Total into columns 1 to 3 of one row and then advances index, so the blocks must match
        /// the constructor's row order.
        /// </summary>
        private void RefreshTimerTick(object sender, EventArgs e)
        {
            NetworkInfo callInfo = getActiveCallInfo();

            int index = 0;
            gridAudioVideo[1, index].Value = FormatPercent(callInfo.Audio.ReceivePacketLoss);
            gridAudioVideo[2, index].Value = FormatPercent(callInfo.Video.ReceivePacketLoss);
            gridAudioVideo[3, index].Value = FormatPercent(callInfo.Total.ReceivePacketLoss);
            ++index;

            gridAudioVideo[1, index].Value = FormatNumber(callInfo.Audio.ReceivePacketsLost);
            gridAudioVideo[2, index].Value = FormatNumber(callInfo.Video.ReceivePacketsLost);
            gridAudioVideo[3, index].Value = FormatNumber(callInfo.Total.ReceivePacketsLost);
            ++index;

            gridAudioVideo[1, index].Value = FormatPercent(callInfo.Audio.SendPacketLoss);
            gridAudioVideo[2, index].Value = FormatPercent(callInfo.Video.SendPacketLoss);
            gridAudioVideo[3, index].Value = FormatPercent(callInfo.Total.SendPacketLoss);
            ++index;

            gridAudioVideo[1, index].Value = FormatNumber(callInfo.Audio.SendPacketsLost);
            gridAudioVideo[2, index].Value = FormatNumber(callInfo.Video.SendPacketsLost);
            gridAudioVideo[3, index].Value = FormatNumber(callInfo.Total.SendPacketsLost);
            ++index;

            gridAudioVideo[1, index].Value = FormatPercent(callInfo.Audio.PacketsLate);
            gridAudioVideo[2, index].Value = FormatPercent(callInfo.Video.PacketsLate);
            gridAudioVideo[3, index].Value = FormatPercent(callInfo.Total.PacketsLate);
            ++index;

            gridAudioVideo[1, index].Value = FormatPercent(callInfo.Audio.PacketsDropped);
            gridAudioVideo[2, index].Value = FormatPercent(callInfo.Video.PacketsDropped);
            gridAudioVideo[3, index].Value = FormatPercent(callInfo.Total.PacketsDropped);
            ++index;

            gridAudioVideo[1, index].Value = FormatPercent(callInfo.Audio.FramesSkipped);
            gridAudioVideo[2, index].Value = FormatPercent(callInfo.Video.FramesSkipped);
            gridAudioVideo[3, index].Value = FormatPercent(callInfo.Total.FramesSkipped);
            ++index;

            // The jitter buffer row has no Total value, so column 3 of that row stays empty.
            gridAudioVideo[1, index].Value = FormatNumber(callInfo.Audio.JitterBufferSize);
            gridAudioVideo[2, index].Value = FormatNumber(callInfo.Video.JitterBufferSize);
            ++index;

            gridAudioVideo[1, index].Value = FormatNumber(callInfo.Audio.DataSendSpeed);
            gridAudioVideo[2, index].Value = FormatNumber(callInfo.Video.DataSendSpeed);
            gridAudioVideo[3, index].Value = FormatNumber(callInfo.Total.DataSendSpeed);
            ++index;

            gridAudioVideo[1, index].Value = FormatNumber(callInfo.Audio.DataReceivedSpeed);
            gridAudioVideo[2, index].Value = FormatNumber(callInfo.Video.DataReceivedSpeed);
            gridAudioVideo[3, index].Value = FormatNumber(callInfo.Total.DataReceivedSpeed);
            ++index;

            index = 0;
            // With simulcast streams, the Sent column shows no single frame rate or codec; those
            // values appear per stream in the simulcast grid.
            bool hasSimulcast = callInfo.Simulcast != null && callInfo.Simulcast.Count > 0;
            gridSendRecv[1, index].Value = !hasSimulcast ? FormatNumber(callInfo.Sent.VideoFrameRate) : string.Empty;
            gridSendRecv[2, index].Value = FormatNumber(callInfo.Received.VideoFrameRate);
            ++index;

            // The cell object is replaced on every tick so that its type follows the current
            // simulcast state. A link cell marks the cell as clickable to show the per-stream
            // grid, and gridSendRecv_CellClick watches this same position, column 1 row 1.
            if (hasSimulcast)
            {
                gridSendRecv[1, index] = new DataGridViewLinkCell
                {
                    TrackVisitedState = false,
                    Value = Resources.CallStats_MultipleResolutions
                };
            }
            else
            {
                gridSendRecv[1, index] = new DataGridViewTextBoxCell
                {
                    Value = FormatResolution(
                        callInfo.Sent.VideoResolutionWidth, callInfo.Sent.VideoResolutionHeight)
                };
            }
            gridSendRecv[2, index].Value = FormatResolution(
                callInfo.Received.VideoResolutionWidth, callInfo.Received.VideoResolutionHeight);
            ++index;

            gridSendRecv[1, index].Value =
                !hasSimulcast ? FormatCodec(callInfo.Sent.VideoCodec, callInfo.Sent.VideoCodecType) : string.Empty;
            gridSendRecv[2, index].Value = FormatCodec(callInfo.Received.VideoCodec, callInfo.Received.VideoCodecType);
            ++index;

            // HasG7221AnnexC calls StartsWith on the codec string, so a missing audio codec string
            // would throw here.
            bool sendHasG7221AnnexC = HasG7221AnnexC(callInfo.Sent.AudioCodec);
            bool receiveHasG7221AnnexC = HasG7221AnnexC(callInfo.Received.AudioCodec);

            string sendAudioCodec = callInfo.Sent.AudioCodec;
            if (sendHasG7221AnnexC)
                sendAudioCodec += " " + Resources.CallStats_Star;

            string receiveAudioCodec = callInfo.Received.AudioCodec;
            if (receiveHasG7221AnnexC)
                receiveAudioCodec += " " + Resources.CallStats_Star;

            gridSendRecv[1, index].Value = sendAudioCodec;
            gridSendRecv[2, index].Value = receiveAudioCodec;
            ++index;

            // The fifth row's label appears only if either direction uses G.722.1C; the star is
            // added to that codec's name above.
            gridSendRecv[0, index].Value = sendHasG7221AnnexC || receiveHasG7221AnnexC ? Resources.CallStats_Polycom : string.Empty;
            ++index;

            // Rows are rebuilt on every tick, so a changing number of streams never leaves stale
            // rows.
            gridSimulcast.Rows.Clear();
            if (callInfo.Simulcast != null && callInfo.Simulcast.Count > 0)
            {
                foreach (ISimulcastInfo simulcast in callInfo.Simulcast)
                {
                    index = gridSimulcast.Rows.Add();
                    gridSimulcast[0, index].Value = FormatCodec(simulcast.Codec, simulcast.CodecType);
                    gridSimulcast[1, index].Value = FormatResolution(
                        simulcast.ResolutionWidth, simulcast.ResolutionHeight);

                    // Both formatters choose between nominal and actual values; the warning flag
                    // they return is not used for display here.
                    bool warning;
                    gridSimulcast[2, index].Value = FormatFrameRate(
                        simulcast.NominalFrameRate, simulcast.ActualFrameRate, out warning);

                    gridSimulcast[3, index].Value =
                        FormatBitRate(simulcast.NominalBitRate, simulcast.ActualBitRate, out warning);

                    gridSimulcast[4, index].Value = FormatNumber(simulcast.QualityLevel);
                    gridSimulcast[5, index].Value = FormatNumber(simulcast.Participants);
                }
            }

            // Rows may have been added or removed, so the form height is adjusted after each
            // refresh.
            RecalculateSize();
        }

        /// <summary>
        /// Only the sent-resolution cell toggles the grid, whether it currently holds a link or
        /// plain text. With no simulcast rows, RecalculateSize adds no height either way.
        /// </summary>
        private void gridSendRecv_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 1 && e.RowIndex == 1)
            {
                simulcastVisible = !simulcastVisible;
                this.RecalculateSize();
            }
        }

        /// <summary>
        /// Computes the height the simulcast grid needs (header height plus 8 plus every row
        /// height, or 0 when hidden or empty) and moves both buttons and the form edge by the
        /// change. For example, a 22-pixel header and two 22-pixel rows give 74, so the form grows
        /// by 74 once; later refreshes with the same rows move nothing, and hiding the grid shrinks
        /// it by 74.
        /// </summary>
        private void RecalculateSize()
        {
            int delta = 0;
            this.gridSimulcast.Visible = simulcastVisible;
            if (simulcastVisible && gridSimulcast.Rows.Count > 0)
            {
                delta = gridSimulcast.ColumnHeadersHeight + 8;
                for (int i = 0; i < gridSimulcast.Rows.Count; ++i)
                    delta += gridSimulcast.Rows[i].Height;
            }
            gridSimulcast.Height = delta;
            btnClose.Top += delta - dynamicHeight;
            btnSave.Top += delta - dynamicHeight;
            Height += delta - dynamicHeight;
            dynamicHeight = delta;
        }

        /// <summary>
        /// Maps each constraint to its localized label; any value not listed gives an empty string.
        /// </summary>
        private static string LocalizeString(ResolutionConstraintType type)
        {
            switch (type)
            {
                case ResolutionConstraintType.None:
                    return Resources.CallStats_LimitedBy_None;
                case ResolutionConstraintType.Camera:
                    return Resources.CallStats_LimitedBy_Camera;
                case ResolutionConstraintType.Bandwidth:
                    return Resources.CallStats_LimitedBy_Bandwidth;
                case ResolutionConstraintType.Codec:
                    return Resources.CallStats_LimitedBy_Codec;
                case ResolutionConstraintType.CPUSpeed:
                    return Resources.CallStats_LimitedBy_CPU;
                case ResolutionConstraintType.RemoteCapability:
                    return Resources.CallStats_LimitedBy_Remote;
                case ResolutionConstraintType.WindowSize:
                    return Resources.CallStats_LimitedBy_WindowSize;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the short label for software, hardware or camera codecs, and an empty string for
        /// any other type.
        /// </summary>
        private static string LocalizeString(CodecType codecType)
        {
            if (codecType == CodecType.Software)
                return Resources.CallStats_CodecType_SW;
            if (codecType == CodecType.Hardware)
                return Resources.CallStats_CodecType_HW;
            if (codecType == CodecType.Camera)
                return Resources.CallStats_CodecType_CAM;
            return string.Empty;
        }

        /// <summary>
        /// Takes a fraction and returns a percentage with two decimals. Values below 0.001,
        /// negatives included, show as 0.00, and values from 0.001 up to 0.01 are raised to 1.00.
        /// For example, 0.0005 gives "0.00", 0.005 gives "1.00" and 0.025 gives "2.50".
        /// </summary>
        private static string FormatPercent(double val)
        {
            if (val < 0.001)
                val = 0;
            else if (val < 0.01)
                val = 0.01;
            val *= 100;
            return String.Format("{0:0.00}", val);
        }

        private static string FormatNumber(int val)
        {
            return val.ToString();
        }

        private static string FormatNumber(ulong val)
        {
            return val.ToString();
        }

        /// <summary>
        /// Always two decimals in the current culture, e.g. 30 gives "30.00".
        /// </summary>
        private static string FormatNumber(double val)
        {
            return String.Format("{0:0.00}", val);
        }

        /// <summary>
        /// A zero width or height means no video, shown as an empty cell; 1280 and 720 give "1280 x
        /// 720".
        /// </summary>
        private static string FormatResolution(int width, int height)
        {
            if (width == 0 || height == 0)
                return string.Empty;
            return String.Format("{0} x {1}", width, height);
        }

        /// <summary>
        /// For CodecType.None it returns the name alone, so no trailing space is added; otherwise a
        /// space and the localized type label follow the name.
        /// </summary>
        private static string FormatCodec(string codecName, CodecType codecType)
        {
            if (codecType == CodecType.None)
                return codecName;
            return codecName + " " + LocalizeString(codecType);
        }

        /// <summary>
        /// Shows the actual rate when it differs from the nominal rate by at least 10% of the
        /// nominal rate. For example, nominal 30 and actual 25 differ by about 0.17 and show
        /// "25.00", while actual 28 differs by about 0.07 and shows "30.00". A zero nominal rate
        /// never warns, which also avoids dividing by zero.
        /// </summary>
        private static string FormatFrameRate(double nominal, double actual, out bool warning)
        {
            warning = nominal != 0 && Math.Abs(nominal - actual) / nominal >= ACTUAL_VALUE_THRESHOLD;
            return FormatNumber(warning ? actual : nominal);
        }

        /// <summary>
        /// Uneven thresholds: a higher actual rate needs a 10% deviation, a lower one needs 50%.
        /// For example, nominal 1000 with actual 1200 shows 1200, actual 600 shows 1000, and actual
        /// 400 shows 400. With a nominal rate of 0, the deviation is 0 and the nominal value is
        /// shown.
        /// </summary>
        private static string FormatBitRate(int nominal, int actual, out bool warning)
        {
            double perc = nominal != 0 ? (double)Math.Abs(nominal - actual) / (double)nominal : 0;
            warning = actual > nominal ? (perc >= ACTUAL_VALUE_THRESHOLD) : (perc >= 0.5);
            return FormatNumber(warning ? actual : nominal);
        }

        /// <summary>
        /// Prefix match, so codec names that carry extra text after "G.722.1C" count too.
        /// </summary>
        private static bool HasG7221AnnexC(string audioCodec)
        {
            string codecPrefix = "G.722.1C";
            return audioCodec.StartsWith(codecPrefix);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Builds a default file name from the current time with no zero padding (month 3, day 2
        /// gives "-3-2-"). It asks for a path, then writes the three grids in screen order,
        /// separated by blank lines.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            DateTime dtNow = DateTime.Now;
            string strFileName =
                "call_statistics_" + dtNow.Year + "-" + dtNow.Month + "-" + dtNow.Day + "-" + dtNow.Hour + "-" +
                dtNow.Minute + "-" + dtNow.Second + ".txt";

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.FileName = strFileName;
                dlg.DefaultExt = "txt";
                dlg.OverwritePrompt = true;
                dlg.RestoreDirectory = true;
                dlg.SupportMultiDottedExtensions = true;

                // The status icon's context menu is turned off while the modal save dialog is open
                // and turned back on as soon as the dialog returns.
                StatusNotification.EnableContextMenu(false);
                DialogResult result = dlg.ShowDialog();
                StatusNotification.EnableContextMenu(true);
                if (result != DialogResult.OK)
                    return;
                strFileName = dlg.FileName;
            }

            Cursor.Current = Cursors.WaitCursor;
            // Write errors are only logged; the user gets no message, and the cursor is reset
            // afterwards in both cases.
            try
            {
                using (StreamWriter file = new StreamWriter(strFileName, false, Encoding.UTF8))
                {
                    // GetGridData ends with a line break, so the two WriteLine calls leave one
                    // blank line between grids.
                    file.Write(GetGridData(gridAudioVideo));
                    file.WriteLine();
                    file.WriteLine();
                    file.Write(GetGridData(gridSendRecv));
                    file.WriteLine();
                    file.WriteLine();
                    file.Write(GetGridData(gridSimulcast));
                    logger.Debug("Call statistics saved to the file: " + strFileName);
                }
            }
            catch (Exception ex)
            {
                logger.Error("Unable to save call statistics", ex);
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Copies cell text column by column into GridColumnData, looking each cell up by column
        /// name. It then writes a caption line and one line per row, with every cell right-aligned
        /// to its column's widest text and followed by the separator. For example, caption "Audio"
        /// with values "1.00" and "12345.00" gives a width of 8, so the caption prints as "
        /// Audio|".
        /// </summary>
        private string GetGridData(DataGridView grid)
        {
            List<GridColumnData> columns = new List<GridColumnData>();
            foreach (DataGridViewColumn col in grid.Columns)
                columns.Add(new GridColumnData(col.Name, col.HeaderText));

            foreach (DataGridViewRow row in grid.Rows)
            {
                foreach (GridColumnData col in columns)
                {
                    DataGridViewCell cell = row.Cells[col.Name];
                    string val = cell != null && cell.Value != null ? cell.Value.ToString() : string.Empty;
                    col.Rows.Add(val);
                }
            }

            StringBuilder result = new StringBuilder();
            foreach (GridColumnData col in columns)
                result.Append(col.Format(col.Caption) + CSV_SEPARATOR);
            result.AppendLine();

            // Every column received one entry per grid row, so the first column's count holds for
            // all of them; a grid with no columns yields only the line break after an empty
            // caption line.
            int count = columns.Count() > 0 ? columns[0].Rows.Count : 0;
            for (int row = 0; row < count; ++row)
            {
                foreach (GridColumnData col in columns)
                    result.Append(col.Format(col.Rows[row]) + CSV_SEPARATOR);
                result.AppendLine();
            }

            return result.ToString();
        }

        /// <summary>
        /// Releases the designer component container, if one was created, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the grids, columns and buttons and applies their layout and texts from the
        /// form's resources. Each column's Name is set to its resource key, which GetGridData uses
        /// to look up cells. Close is the cancel button, so Escape closes the dialog. The
        /// Begin/EndInit and Suspend/ResumeLayout pairs hold off grid initialization and layout
        /// until everything is set up.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CallStatistics));
            gridAudioVideo = new DataGridView();
            colAVParam = new DataGridViewTextBoxColumn();
            colAVAudio = new DataGridViewTextBoxColumn();
            colAVVideo = new DataGridViewTextBoxColumn();
            colAVTotal = new DataGridViewTextBoxColumn();
            gridSendRecv = new DataGridView();
            colSRParam = new DataGridViewTextBoxColumn();
            colSRSend = new DataGridViewTextBoxColumn();
            colSRReceive = new DataGridViewTextBoxColumn();
            btnSave = new Button();
            btnClose = new Button();
            gridSimulcast = new DataGridView();
            colSimCodec = new DataGridViewTextBoxColumn();
            colSimResolution = new DataGridViewTextBoxColumn();
            colSimFramerate = new DataGridViewTextBoxColumn();
            colSimBitrate = new DataGridViewTextBoxColumn();
            colSimQuality = new DataGridViewTextBoxColumn();
            colSimParticipants = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)gridAudioVideo).BeginInit();
            ((ISupportInitialize)gridSendRecv).BeginInit();
            ((ISupportInitialize)gridSimulcast).BeginInit();
            SuspendLayout();

            SetupGrid(resources, gridAudioVideo, "gridAudioVideo",
                new DataGridViewColumn[] { colAVParam, colAVAudio, colAVVideo, colAVTotal });
            SetupColumn(resources, colAVParam, "colAVParam", DataGridViewAutoSizeColumnMode.Fill, false);
            SetupColumn(resources, colAVAudio, "colAVAudio", DataGridViewAutoSizeColumnMode.DisplayedCells, true);
            SetupColumn(resources, colAVVideo, "colAVVideo", DataGridViewAutoSizeColumnMode.DisplayedCells, true);
            SetupColumn(resources, colAVTotal, "colAVTotal", DataGridViewAutoSizeColumnMode.DisplayedCells, true);

            SetupGrid(resources, gridSendRecv, "gridSendRecv",
                new DataGridViewColumn[] { colSRParam, colSRSend, colSRReceive });
            gridSendRecv.CellClick += gridSendRecv_CellClick;
            SetupColumn(resources, colSRParam, "colSRParam", DataGridViewAutoSizeColumnMode.Fill, false);
            SetupColumn(resources, colSRSend, "colSRSend", DataGridViewAutoSizeColumnMode.DisplayedCells, true);
            SetupColumn(resources, colSRReceive, "colSRReceive", DataGridViewAutoSizeColumnMode.DisplayedCells, true);

            resources.ApplyResources(btnSave, "btnSave");
            btnSave.Name = "btnSave";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;

            resources.ApplyResources(btnClose, "btnClose");
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Name = "btnClose";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;

            SetupGrid(resources, gridSimulcast, "gridSimulcast",
                new DataGridViewColumn[] { colSimCodec, colSimResolution, colSimFramerate, colSimBitrate, colSimQuality, colSimParticipants });
            SetupColumn(resources, colSimCodec, "colSimCodec", DataGridViewAutoSizeColumnMode.Fill, true);
            SetupColumn(resources, colSimResolution, "colSimResolution", DataGridViewAutoSizeColumnMode.DisplayedCells, true);
            SetupColumn(resources, colSimFramerate, "colSimFramerate", DataGridViewAutoSizeColumnMode.DisplayedCells, true);
            SetupColumn(resources, colSimBitrate, "colSimBitrate", DataGridViewAutoSizeColumnMode.DisplayedCells, true);
            SetupColumn(resources, colSimQuality, "colSimQuality", DataGridViewAutoSizeColumnMode.DisplayedCells, true);
            SetupColumn(resources, colSimParticipants, "colSimParticipants", DataGridViewAutoSizeColumnMode.DisplayedCells, true);

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnClose;
            Controls.Add(gridSimulcast);
            Controls.Add(btnClose);
            Controls.Add(btnSave);
            Controls.Add(gridSendRecv);
            Controls.Add(gridAudioVideo);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CallStatistics";
            FormClosing += CallStatistics_FormClosing;
            ((ISupportInitialize)gridAudioVideo).EndInit();
            ((ISupportInitialize)gridSendRecv).EndInit();
            ((ISupportInitialize)gridSimulcast).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private static Font CreateGridFont()
        {
            return new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        }

        /// <summary>
        /// Applies the name-keyed resources first, then the common look: read-only, no adding,
        /// deleting or resizing, hidden row headers, and tinted alternate rows. Selection colors
        /// equal the normal colors, so selected cells do not stand out.
        /// </summary>
        private static void SetupGrid(ComponentResourceManager resources, DataGridView grid, string name, DataGridViewColumn[] columns)
        {
            resources.ApplyResources(grid, name);
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeColumns = false;
            grid.AllowUserToResizeRows = false;

            DataGridViewCellStyle alternatingStyle = new DataGridViewCellStyle();
            alternatingStyle.BackColor = SystemColors.Info;
            alternatingStyle.ForeColor = SystemColors.InfoText;
            alternatingStyle.SelectionBackColor = SystemColors.Info;
            alternatingStyle.SelectionForeColor = SystemColors.InfoText;
            grid.AlternatingRowsDefaultCellStyle = alternatingStyle;
            grid.BackgroundColor = SystemColors.Control;
            grid.BorderStyle = BorderStyle.None;
            grid.CellBorderStyle = DataGridViewCellBorderStyle.RaisedHorizontal;

            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = CreateGridFont();
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            grid.ColumnHeadersDefaultCellStyle = headerStyle;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grid.Columns.AddRange(columns);

            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Window;
            cellStyle.Font = CreateGridFont();
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Window;
            cellStyle.SelectionForeColor = SystemColors.ControlText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            grid.DefaultCellStyle = cellStyle;
            grid.Name = name;
            grid.ReadOnly = true;

            DataGridViewCellStyle rowHeaderStyle = new DataGridViewCellStyle();
            rowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeaderStyle.BackColor = SystemColors.Control;
            rowHeaderStyle.Font = CreateGridFont();
            rowHeaderStyle.ForeColor = SystemColors.WindowText;
            rowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = DataGridViewTriState.True;
            grid.RowHeadersDefaultCellStyle = rowHeaderStyle;
            grid.RowHeadersVisible = false;
        }

        /// <summary>
        /// Applies alignment before the column's resources and then fixes the name. Sorting is
        /// disabled because RefreshTimerTick writes by row position, and a sorted grid would show
        /// values next to the wrong labels.
        /// </summary>
        private static void SetupColumn(ComponentResourceManager resources, DataGridViewTextBoxColumn column, string name,
            DataGridViewAutoSizeColumnMode autoSizeMode, bool centered)
        {
            column.AutoSizeMode = autoSizeMode;
            if (centered)
            {
                DataGridViewCellStyle columnStyle = new DataGridViewCellStyle();
                columnStyle.Alignment = DataGridViewContentAlignment.TopCenter;
                column.DefaultCellStyle = columnStyle;
            }
            resources.ApplyResources(column, name);
            column.Name = name;
            column.ReadOnly = true;
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        /// <summary>
        /// Text gathered from one grid column for saving; every row must be added before the first
        /// Format call, because the width is computed once and then cached.
        /// </summary>
        private class GridColumnData
        {
            public string Name;
            public string Caption;
            private int? maxLength = null;
            public List<string> Rows = new List<string>();

            public GridColumnData(string name, string caption)
            {
                Name = name;
                Caption = caption;
            }

            /// <summary>
            /// Lazily computes the widest of the caption and all row values. Later additions to
            /// Rows do not change the cached value.
            /// </summary>
            private int MaxLength
            {
                get
                {
                    if (maxLength == null)
                    {
                        maxLength = Caption.Length;
                        foreach (string val in Rows)
                            maxLength = val.Length > maxLength ? val.Length : maxLength;
                    }
                    return (int)maxLength;
                }

                set { maxLength = value;  }
            }

            /// <summary>
            /// Builds a composite format with the width as alignment, e.g. "{0,8}", which pads on
            /// the left to right-align shorter text; longer text is not cut.
            /// </summary>
            public string Format(string str)
            {
                return String.Format("{0," + MaxLength + "}", str);
            }
        }
    }
}
