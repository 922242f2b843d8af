/*
 * Drives a tray icon that mirrors the state of one RmepClient and offers a menu for the About,
 * Settings and call statistics dialogs, log collection and help. Turning Enabled on reads the
 * balloon policy from the registry and queues creation of the icon and menu on callDispatcher;
 * turning it off queues disposal of the icon. Assigning Client subscribes handlers that turn
 * status events into icon, tooltip, balloon and warning-box changes, each queued through
 * callDispatcher.AsyncInvoke. Static flags carry state from one status event to the next, so the
 * order of events decides which balloons appear.
 */
using MediaEngine.Logging;
using MediaEngine.Properties;
using MediaEngine.RMEP;
using MediaEngine.UI;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace MediaEngine.Utils
{
    public class StatusNotification
    {
        private static Logger logger = new Logger(typeof(StatusNotification));
        /// <summary>
        /// Every change to notifyIcon, and every warning box, is queued through this dispatcher
        /// rather than applied on the thread that raised the event; the same dispatcher is handed
        /// to each dialog's constructor.
        /// </summary>
        private static CallDispatcher callDispatcher = new CallDispatcher("UI", true);

        /// <summary>
        /// Null until the creation lambda queued by Enabled has run, and set back to null by the
        /// disable lambda.
        /// </summary>
        private static NotifyIcon notifyIcon;
        /// <summary>
        /// Kept in a field so EnableContextMenu can reattach the same menu after detaching it.
        /// </summary>
        private static ContextMenuStrip contextMenu;

        private static RmepClient client = null;
        /// <summary>
        /// Changed synchronously by the Enabled setter, before the queued creation or disposal work
        /// runs, so the status methods test this flag rather than notifyIcon.
        /// </summary>
        private static bool enabled = false;

        /// <summary>
        /// Keeps at most one live instance of a given dialog type: the first request creates and
        /// shows it, later requests only bring it to the front, and closing it lets the next
        /// request build a new one.
        /// </summary>
        private class FormWrapper
        {
            Type formType;
            Form form;
            bool shown;

            public FormWrapper(Type formType)
            {
                this.formType = formType;
            }

            /// <summary>
            /// The form type needs a constructor taking (CallDispatcher, RmepClient); if the
            /// created object is not a Form the call returns without showing anything, and
            /// construction failures propagate to the menu handler, which logs them.
            /// </summary>
            public void ShowOrActivate(CallDispatcher dispatcher, RmepClient client)
            {
                if (form == null)
                {
                    form = System.Activator.CreateInstance(formType, dispatcher, client) as Form;
                }

                if (form == null)
                    return;

                // A second menu click while the dialog is open activates the existing window
                // instead of opening a duplicate.
                if (shown)
                {
                    form.Activate();
                }
                else
                {
                    shown = true;
                    // The close handler is attached before Show so that closing the form always
                    // resets the wrapper.
                    form.FormClosed += FormClosed;
                    form.Show();
                }
            }

            /// <summary>
            /// Disposes and forgets the closed form so the next ShowOrActivate constructs a fresh
            /// instance; shown is cleared even if the sender is not the tracked form.
            /// </summary>
            void FormClosed(object sender, FormClosedEventArgs e)
            {
                if (sender == form && form != null)
                {
                    form.FormClosed -= FormClosed;
                    form.Dispose();
                    form = null;
                }
                shown = false;
            }
        }

        /// <summary>
        /// One static wrapper per dialog type, so the single-instance rule holds across all menu
        /// clicks for the life of the process.
        /// </summary>
        private static FormWrapper aboutDlg = new FormWrapper(typeof(About));
        private static FormWrapper settingsDlg = new FormWrapper(typeof(Settings));
        private static FormWrapper statsDlg = new FormWrapper(typeof(CallStatistics));
        /// <summary>
        /// Armed by every Connected status and cleared once a disconnect balloon is shown, so a
        /// disconnect balloon appears at most once per connection.
        /// </summary>
        private static bool showDisconnectedBalloon = false;
        /// <summary>
        /// Cleared after the Terminal local SFB warning box is shown and re-armed on each Connected
        /// status, limiting the warning to once per connection.
        /// </summary>
        private static bool showTerminalSFBRunningWarning = true;
        /// <summary>
        /// Values 0, 1 and 2 match the registry value DisableStatusBalloons, which is read with
        /// those bounds and cast directly to this enum.
        /// </summary>
        private enum ShowBalloon
        {
            Show = 0,
            ShowMinimal,
            Hide
        };
        /// <summary>
        /// Stays Show until Enabled is first turned on and reads the registry.
        /// </summary>
        private static ShowBalloon balloonSettings = ShowBalloon.Show;
        /// <summary>
        /// Set by a Reconnecting status and cleared by the next Connected or Disconnected, letting
        /// Disconnected tell a failed reconnect from a plain disconnect.
        /// </summary>
        private static bool inReconnect = false;

        /// <summary>
        /// Gets or sets whether to show the icon. If disabled, hides the icon.
        /// </summary>
        public static bool Enabled
        {
            get
            {
                return enabled;
            }

            // Acts only on a change of value: setting true twice creates the icon once, and
            // setting false while already false queues nothing.
            set
            {
                bool prev = enabled;
                enabled = value;

                // The registry read checks CurrentUser, then LocalMachine, and falls back to 0
                // (Show) when neither holds a DWORD between 0 and 2; for example, a stored value
                // of 3 is rejected and Show is used.
                if (enabled && !prev)
                {
                    // read whether we need to show icon balloons
                    balloonSettings = (ShowBalloon)RegistrySettings.Read(RegistryRootKey.CurrentUserOrLocalMashine, RegistrySettings.ConnectorRootPath, "DisableStatusBalloons", 0, 0, 2);
                    logger.Debug("Notification balloon: " + balloonSettings);

                    // Get current culture - if we inherit HDX plugin we must set culture info manually
                    var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                    // Both cultures are captured here on the calling thread and reapplied inside
                    // the queued lambda, so Resources strings for the tooltip and menu are looked
                    // up in the caller's language on whichever thread runs it.
                    var cultureUI = System.Threading.Thread.CurrentThread.CurrentUICulture;
                    logger.Debug("Current culture: " + culture + " / " + cultureUI);

                    callDispatcher.AsyncInvoke
                    (
                        () =>
                        {
                            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                            System.Threading.Thread.CurrentThread.CurrentUICulture = cultureUI;
                            Resources.Culture = cultureUI;

                            // The new icon always starts with the disconnected image and the
                            // application name, whatever the client's current status; it changes
                            // on the next status event.
                            notifyIcon = new NotifyIcon();
                            notifyIcon.Text = Resources.ApplicationName;
                            notifyIcon.Icon = Resources.Icon_Disconnected;

                            contextMenu = new ContextMenuStrip();
                            // Menu order is About, Settings, Call statistics, Logs, Help; each
                            // item's handler runs on menu selection.
                            contextMenu.Items.Add(Resources.ContextMenu_About, null, OnAboutClick);
                            contextMenu.Items.Add(Resources.ContextMenu_Settings, null, OnSettingsClick);
                            contextMenu.Items.Add(Resources.ContextMenu_CallStats, null, OnCallStatsClick);
                            contextMenu.Items.Add(Resources.ContextMenu_Logs, null, OnLogsClick);
                            contextMenu.Items.Add(Resources.ContextMenu_Help, null, OnHelpClick);

                            notifyIcon.ContextMenuStrip = contextMenu;
                            notifyIcon.Click += notifyIconOnClick;
                            // Made visible only after the menu and click handler are attached.
                            notifyIcon.Visible = true;
                        }
                    );
                }
                else if (!enabled & prev)
                {
                    callDispatcher.AsyncInvoke
                    (
                        () =>
                        {
                            // Guards against running when the icon is already null.
                            if (notifyIcon != null)
                            {
                                notifyIcon.Click -= notifyIconOnClick;
                                notifyIcon.Visible = false;
                                notifyIcon.Dispose();
                                notifyIcon = null;
                            }
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Makes a left click open the same context menu as a right click: it looks up the
        /// non-public NotifyIcon.ShowContextMenu by reflection and, if that method is absent, shows
        /// the strip at the cursor.
        /// </summary>
        private static void notifyIconOnClick(Object Sender, EventArgs e)
        {
            if (notifyIcon != null)
            {
                // Calling private method NotifyIcon.ShowContextMenu() on Mouse-left-click event
                MethodInfo showContextMenu = typeof(NotifyIcon).GetMethod("ShowContextMenu", BindingFlags.Instance | BindingFlags.NonPublic);
                if (showContextMenu != null)
                    showContextMenu.Invoke(notifyIcon, null);
                else if (notifyIcon.ContextMenuStrip != null)
                    notifyIcon.ContextMenuStrip.Show(Cursor.Position);      // Mono's NotifyIcon has no ShowContextMenu
            }
        }

        /// <summary>
        /// Gets or sets the RMEP client to be monitored
        /// </summary>
        public static RmepClient Client
        {
            get
            {
                return client;
            }

            // Unsubscribes the old client before storing the new one, so only the current client
            // drives the icon; assigning the same client again leaves exactly one subscription,
            // and assigning null detaches both handlers.
            set
            {
                if (client != null)
                {
                    client.OnClientStatusChanged -= HandleStatusChange;
                    client.OnTerminalLocalSFBCreated -= HandleTerminalSFBRunning;
                }

                client = value;

                if (client != null)
                {
                    client.OnClientStatusChanged += HandleStatusChange;
                    client.OnTerminalLocalSFBCreated += HandleTerminalSFBRunning;
                }
            }
        }

        /// <summary>
        /// Handle status change from the client
        /// </summary>
        /// <param name="client"></param>
        /// <param name="status"></param>
        private static void HandleStatusChange(RmepClient client, ClientStatus status)
        {
            logger.MethodEnter("Status: " + status + ", BlockCalls: " + client.BlockCalls);

            // BlockCalls takes priority: while the client blocks calls the icon shows Connecting
            // even if the reported status is Connected.
            if (status == ClientStatus.Connecting || client.BlockCalls)
            {
                Connecting();
            }
            else if (status == ClientStatus.Connected)
            {
                // RemoteMode selects the connected versus fallback presentation; the version
                // mismatch only changes the icon, not the text.
                bool remote = client.RemoteMode;
                bool versionMismatch = client.IsVersionMismatch(false);
                Connected(remote, versionMismatch);
                // A completed connection ends any reconnect sequence and re-arms the
                // once-per-connection SFB warning.
                inReconnect = false;
                showTerminalSFBRunningWarning = true;
            }
            else if (status == ClientStatus.Disconnected)
            {
                // Passing the reconnect flag lets ShowMinimal suppress the balloon for a
                // disconnect that follows Reconnecting.
                Disconnected(inReconnect);
                inReconnect = false;
            }
            else if (status == ClientStatus.Reconnecting )
            {
                // Reconnecting changes nothing visible; it only records that the next Disconnected
                // ends a reconnect attempt. Statuses not listed here are ignored.
                inReconnect = true;
            }
        }

        /// <summary>
        /// Switch in the connecting state
        /// </summary>
        private static void Connecting()
        {
            // Nothing is queued while the icon is disabled.
            if (enabled)
            {
                callDispatcher.AsyncInvoke
                (
                    () =>
                    {
                        notifyIcon.Icon = Resources.Icon_Connecting;
                        notifyIcon.Text = string.Format(Resources.Status_Connecting, Resources.ApplicationName);
                    }
                );
            }
        }

        /// <summary>
        /// Switch in the connected (optimized/fallback, non-mismatched) state
        /// </summary>
        /// <param name="remoteMode"></param>
        private static void Connected(bool remoteMode, bool versionMismatch)
        {
            if (enabled)
            {
                callDispatcher.AsyncInvoke
                (
                    () =>
                    {
                        // Remote with a version mismatch gives the warning icon, remote without
                        // one the connected icon, and non-remote the fallback icon.
                        notifyIcon.Icon = remoteMode ?
                            (versionMismatch ? Resources.Icon_Warning : Resources.Icon_Connected) :
                            Resources.Icon_Fallback;

                        notifyIcon.Text = remoteMode ?
                            string.Format(Resources.Status_Connected, Resources.ApplicationName) :
                            string.Format(Resources.Status_Fallback, Resources.ApplicationName);

                        // Show displays a balloon on every connect, ShowMinimal only when falling
                        // back to non-remote mode, and Hide never.
                        if (balloonSettings == ShowBalloon.Show ||
                            (balloonSettings == ShowBalloon.ShowMinimal && !remoteMode))
                        {
                            // Clears the title and warning icon that ShowWarningNoVideo may have
                            // left, so this balloon shows only the status text.
                            notifyIcon.BalloonTipTitle = null;
                            notifyIcon.BalloonTipIcon = ToolTipIcon.None;
                            notifyIcon.BalloonTipText = notifyIcon.Text;
                            // The balloon timeout is 5000 ms.
                            notifyIcon.ShowBalloonTip(5000);
                        }

                        // Armed whether or not a balloon was shown, so the next disconnect can
                        // still announce itself.
                        showDisconnectedBalloon = true;
                    }
                );
            }
        }

        /// <summary>
        /// Switch in the disconnected state
        /// </summary>
        private static void Disconnected(bool reconnecting)
        {
            if (enabled)
            {
                callDispatcher.AsyncInvoke
                (
                    () =>
                    {
                        notifyIcon.Icon = Resources.Icon_Disconnected;
                        notifyIcon.Text = string.Format(Resources.Status_Disconnected, Resources.ApplicationName);

                        // Without a prior Connected this stays false, so a disconnect before any
                        // connection shows no balloon.
                        if (showDisconnectedBalloon)
                        {
                            // Example with ShowMinimal: Connected, then Reconnecting, then
                            // Disconnected passes reconnecting as true, so no balloon is shown and
                            // the flag stays armed for a later disconnect.
                            if (balloonSettings == ShowBalloon.Show ||
                            (balloonSettings == ShowBalloon.ShowMinimal && !reconnecting))
                            {
                                // Disarmed before showing, so repeated Disconnected events give no
                                // further balloons until the next Connected.
                                showDisconnectedBalloon = false;
                                notifyIcon.BalloonTipTitle = null;
                                notifyIcon.BalloonTipIcon = ToolTipIcon.None;
                                notifyIcon.BalloonTipText = notifyIcon.Text;
                                notifyIcon.ShowBalloonTip(5000);
                            }
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Show warning message about no possibility for optimization
        /// due to Terminal local SFB running
        /// </summary>
        private static void HandleTerminalSFBRunning()
        {
            // Unlike the other status methods, this does not check enabled, so the box appears
            // even when the tray icon is off.
            if (showTerminalSFBRunningWarning)
            {
                callDispatcher.AsyncInvoke
                (
                    () =>
                    {
                        // A throwaway TopMost form is used as owner so the box opens above other
                        // windows; the queued lambda blocks here until the user presses OK.
                        MessageBox.Show(new Form() { TopMost = true },
                                        Resources.Status_Warning_Local_SFB_Running,
                                        Resources.Caption_Critical_Warning,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Exclamation );
                        showTerminalSFBRunningWarning = false;
                    }
                );
            }
        }

        /// <summary>
        /// Show balloon indicating there is no video
        /// </summary>
        public static void ShowWarningNoVideo()
        {
            // Shown under both Show and ShowMinimal; only Hide suppresses it.
            if (enabled)
            {
                callDispatcher.AsyncInvoke
                (
                    () =>
                    {
                        // The body is the current status text, so it is never empty or stale.
                        if (balloonSettings != ShowBalloon.Hide)
                        {
                            notifyIcon.BalloonTipTitle = Resources.Status_Warning_NoVideo;
                            notifyIcon.BalloonTipText = notifyIcon.Text;
                            notifyIcon.BalloonTipIcon = ToolTipIcon.Warning;
                            notifyIcon.ShowBalloonTip(5000);
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Passing false detaches the menu so neither a right click nor the left-click fallback can
        /// open it. It touches notifyIcon directly rather than through the dispatcher, and the code
        /// requires the icon to exist.
        /// </summary>
        internal static void EnableContextMenu(bool enable)
        {
            notifyIcon.ContextMenuStrip = enable ? contextMenu : null;
        }

        private static void OnAboutClick(Object sender, EventArgs e)
        {
            logger.MethodEnter("Current culture: " + System.Threading.Thread.CurrentThread.CurrentCulture + " / " + System.Threading.Thread.CurrentThread.CurrentUICulture);

            try
            {
                // Failures from ShowOrActivate, such as a dialog constructor throwing, are logged
                // here rather than escaping the menu event.
                aboutDlg.ShowOrActivate(callDispatcher, client);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        private static void OnSettingsClick(Object sender, EventArgs e)
        {
            logger.MethodEnter("Current culture: " + System.Threading.Thread.CurrentThread.CurrentCulture + " / " + System.Threading.Thread.CurrentThread.CurrentUICulture);

            try
            {
                settingsDlg.ShowOrActivate(callDispatcher, client);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        private static void OnCallStatsClick(Object sender, EventArgs e)
        {
            logger.MethodEnter("Current culture: " + System.Threading.Thread.CurrentThread.CurrentCulture + " / " + System.Threading.Thread.CurrentThread.CurrentUICulture);

            try
            {
                statsDlg.ShowOrActivate(callDispatcher, client);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        private static void OnLogsClick(Object sender, EventArgs e)
        {
            logger.MethodEnter("Current culture: " + System.Threading.Thread.CurrentThread.CurrentCulture + " / " + System.Threading.Thread.CurrentThread.CurrentUICulture);

            try
            {
                String filename = "HDXRTConnector.zip";
                using (SaveFileDialog saveDlg = new SaveFileDialog())
                {
                    saveDlg.FileName = filename;
                    saveDlg.DefaultExt = "zip";
                    saveDlg.OverwritePrompt = true;
                    saveDlg.RestoreDirectory = true;
                    saveDlg.SupportMultiDottedExtensions = true;

                    EnableContextMenu(false);          // prevent other menu options from being selected while the save dialog is open
                    DialogResult dr = saveDlg.ShowDialog();
                    // The menu is restored before the result is checked, so a cancelled dialog
                    // also re-enables it.
                    EnableContextMenu(true);
                    if (dr != DialogResult.OK)
                        return;                    // the user cancelled

                    filename = saveDlg.FileName;
                }

                // The first ZipDirectory call uses FileMode.Create and replaces any existing
                // archive; every later call uses OpenOrCreate to add to that same file.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // Collect own log files
                ZipUtil.ZipDirectory(filename, System.IO.FileMode.Create, Logging.Logger.GetPath(), ProcessLogFile);

                // Lync UccApilog
                for (int version = 16; version >= 15; version--)
                {
                    // Versions are tried from 16 down to 15, and the break below means only the
                    // first existing tracing folder is added.
                    string logPath = System.Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + @"\\AppData\\Local\\Microsoft\\Office\\" + version + @".0\Lync\Tracing\";
                    if (System.IO.Directory.Exists(logPath))
                    {
                        ZipUtil.AddFilesToZip(filename, System.IO.FileMode.OpenOrCreate, logPath, "*.UccApilog");
                        ZipUtil.AddFilesToZip(filename, System.IO.FileMode.OpenOrCreate, logPath, "*.UccApilog.bak");
                        ZipUtil.AddFilesToZip(filename, System.IO.FileMode.OpenOrCreate, logPath, "*.etl");
                        ZipUtil.AddFilesToZip(filename, System.IO.FileMode.OpenOrCreate, logPath, "*.etl.bak");
                        break;
                    }
                }

                // RealTimeTranscoderService log files
                if (System.IO.Directory.Exists(Logging.Logger.GetAudioTranscoderPath()))
                {
                    // The transcoder log folder is added only when it exists and uses the same
                    // per-file filter as the own logs.
                    ZipUtil.ZipDirectory(filename, System.IO.FileMode.OpenOrCreate, Logging.Logger.GetAudioTranscoderPath(), ProcessLogFile);
                }

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            catch (Exception ex)
            {
                logger.Error("Unable to collect logs", ex);
                // The cursor is reset here too, because an exception skips the reset at the end of
                // the try block.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                System.Windows.Forms.MessageBox.Show(Resources.CollectLogs_Error);
            }
        }

        /// <summary>
        /// Per-file filter for the zip helpers: files whose extension is exactly ".dmp" get
        /// Truncate, and all others Proceed. The comparison is case-sensitive, so ".DMP" files get
        /// Proceed.
        /// </summary>
        private static ProceesFileMode ProcessLogFile(System.IO.FileInfo file)
        {
            if (file.Extension == ".dmp")
            {
                return ProceesFileMode.Truncate;
            }
            return ProceesFileMode.Proceed;
        }

        private static void OnHelpClick(Object sender, EventArgs e)
        {
            logger.MethodEnter("Current culture: " + System.Threading.Thread.CurrentThread.CurrentCulture + " Current UI culture: " + System.Threading.Thread.CurrentThread.CurrentUICulture);

            try
            {
                // Opens the help link through the shell; any failure is only logged.
                System.Diagnostics.Process.Start(Resources.HelpUrl);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }
    }
}
