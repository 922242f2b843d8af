/*
 * Drives the connector's tray icon and its windows the way a user would, against StandInEngine
 * processes or the shared library connection, and checks what they show, store and write. The
 * static Tray class reaches StatusNotification's private dispatcher and NotifyIcon by reflection,
 * so every click, form lookup and control read goes through OnUi on that dispatcher's thread.
 * Tests turn the icon on with Tray.Enable, then either move the connection through its states and
 * wait for the matching icon, or open menu windows and read their controls. Each test ends with
 * Tray.Disable, which clears the balloon registry value. Temporary folders are removed in Dispose
 * after each test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using MediaEngine.Model;
using MediaEngine.RMEP;
using MediaEngine.UI;
using MediaEngine.Utils;
using Microsoft.Win32;
using Xunit;

namespace MediaEngine.Tests
{
    /// <summary>
    /// The tray icon as the user sees and clicks it, on the tray's own UI thread.
    /// </summary>
    static class Tray
    {
        /// <summary>
        /// StatusNotification's private static dispatcher, read by reflection; all tray UI work
        /// here is queued on it so it runs on the same thread as the class's own UI code.
        /// </summary>
        static readonly CallDispatcher ui = (CallDispatcher)typeof(StatusNotification).GetField("callDispatcher", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        /// <summary>
        /// Reads the library assembly's resources, so the expected strings and icons are the same
        /// ones the UI itself uses.
        /// </summary>
        static readonly ResourceManager resources = new ResourceManager("MediaEngine.Properties.Resources", typeof(StatusNotification).Assembly);
        /// <summary>
        /// The only names State can return; State needs exactly one of them to match the shown
        /// icon.
        /// </summary>
        static readonly string[] iconNames = { "Icon_Connected", "Icon_Connecting", "Icon_Disconnected", "Icon_Fallback", "Icon_Warning" };

        /// <summary>
        /// The text of each balloon shown since Enable.
        /// </summary>
        public static readonly List<string> Balloons = new List<string>();

        /// <summary>
        /// Read through the private field on every access rather than cached, so it gives whatever
        /// icon the field holds after Enable or Disable.
        /// </summary>
        static NotifyIcon Icon
        {
            get { return (NotifyIcon)typeof(StatusNotification).GetField("notifyIcon", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        /// <summary>
        /// Allows 20 seconds, twice the default OnDispatcher timeout.
        /// </summary>
        public static T OnUi<T>(Func<T> action)
        {
            return Library.OnDispatcher(ui, action, 20000);
        }

        public static void OnUi(Action action)
        {
            // The dispatcher helper needs a result, so the action is wrapped in a function
            // returning a dummy 0.
            OnUi(() => { action(); return 0; });
        }

        /// <summary>
        /// Turns the icon on for the client, as the connector platform does, with the balloon
        /// setting (0 show, 1 minimal, 2 hide).
        /// </summary>
        public static void Enable(RmepClient client, int balloons)
        {
            // Written before the icon is turned on, so the setting is in place when it starts.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistrySettings.ConnectorRootPath))
                key.SetValue("DisableStatusBalloons", balloons);
            // Turning it off first means setting Enabled to true is a real change even if an
            // earlier test left it on.
            StatusNotification.Enabled = false;
            StatusNotification.Client = client;
            StatusNotification.Enabled = true;
            // The handler is attached on the UI thread to the icon the field holds now; it records
            // the balloon text at the moment each balloon is shown.
            OnUi(() =>
            {
                Balloons.Clear();
                NotifyIcon icon = Icon;
                icon.BalloonTipShown += (sender, e) => Balloons.Add(icon.BalloonTipText);
            });
        }

        public static void Disable()
        {
            // The client is cleared before the icon is turned off.
            StatusNotification.Client = null;
            StatusNotification.Enabled = false;
            // An empty round trip to the UI thread, so work already queued there has run before
            // the registry value is removed.
            OnUi(() => { });
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistrySettings.ConnectorRootPath))
                key.DeleteValue("DisableStatusBalloons", false);
        }

        /// <summary>
        /// The resource name of the icon shown: the placeholder icons differ in colour.
        /// </summary>
        public static string State
        {
            get
            {
                return OnUi(() =>
                {
                    // Samples one pixel at (8, 8) of the shown icon; Single below throws if no
                    // resource icon, or more than one, has that colour there.
                    Color shown = Icon.Icon.ToBitmap().GetPixel(8, 8);
                    return iconNames.Single(name => ((Icon)resources.GetObject(name)).ToBitmap().GetPixel(8, 8) == shown);
                });
            }
        }

        public static void WaitFor(string iconName)
        {
            // Polls State every 20 ms for up to 10 seconds.
            Wait.Until(() => State == iconName);
            // One more round trip to the UI thread, so handlers queued along with the icon change,
            // such as balloon recording, have run before the caller checks Balloons.
            OnUi(() => { });
        }

        public static string Str(string name)
        {
            return resources.GetString(name);
        }

        /// <summary>
        /// A status text as the icon shows it.
        /// </summary>
        public static string Status(string name)
        {
            // The resource is a format string whose {0} takes the application name.
            return string.Format(Str(name), Str("ApplicationName"));
        }

        /// <summary>
        /// A menu item of the icon; to be used on the UI thread.
        /// </summary>
        public static ToolStripItem Item(string menuItem)
        {
            // Matched by display text from the resources; Single fails if the item is missing or
            // appears twice.
            return Icon.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == Str(menuItem));
        }

        /// <summary>
        /// Clicks the icon itself; true when that opened the menu.
        /// </summary>
        public static bool ClickIcon()
        {
            return OnUi(() =>
            {
                // NotifyIcon.OnClick is protected, so it is invoked by reflection to act as a
                // click on the icon.
                typeof(NotifyIcon).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Icon, new object[] { EventArgs.Empty });
                // Visibility is read before the menu is closed, so the next click starts from a
                // closed menu.
                bool shown = Icon.ContextMenuStrip.Visible;
                Icon.ContextMenuStrip.Close();
                return shown;
            });
        }

        public static void Click(string menuItem)
        {
            OnUi(() => Item(menuItem).PerformClick());
        }

        public static T Form<T>() where T : Form
        {
            // Null when no form of that type is open; throws if two are open.
            return OnUi(() => Application.OpenForms.OfType<T>().SingleOrDefault());
        }

        /// <summary>
        /// Runs the click on the UI thread and answers the save dialog it opens with the path, as
        /// the user types it and presses Save.
        /// </summary>
        public static void SaveAs(string path, Action click)
        {
            OnUi(() =>
            {
                // The timer runs on the UI thread; the modal save dialog that click opens keeps
                // pumping messages, so the timer still ticks while click has not returned.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    // The dialog is found by the type name of the form Mono's WinForms uses for
                    // common dialogs; until it is open, the tick does nothing.
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm");
                    if (dialog == null)
                        return;
                    timer.Stop();
                    // The file name box and Save button are private fields of the FileDialog that
                    // owns the form, so they are reached by reflection.
                    object owner = dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner)).Text = path;
                    ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner)).PerformClick();
                };
                timer.Start();
                click();
                // Disposed once click has returned, whether or not a dialog ever appeared.
                timer.Dispose();
            });
        }
    }

    /// <summary>
    /// xUnit creates one instance per test, so Dispose removes only the folders made by that test.
    /// </summary>
    public class UiTests : IDisposable
    {
        readonly List<string> tempDirs = new List<string>();

        string TempDir()
        {
            // A GUID in the "N" format (32 hex digits, no dashes) gives each folder a unique name.
            string dir = Path.Combine(Path.GetTempPath(), "ui-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            tempDirs.Add(dir);
            return dir;
        }

        public void Dispose()
        {
            foreach (string dir in tempDirs)
                Directory.Delete(dir, true);
        }

        [Fact]
        public void TrayIconFollowsTheConnectionWithBalloons()
        {
            // Uses its own engine and client instead of the shared library connection, so killing
            // this engine leaves the other tests' connection alone.
            StandInEngine engine = new StandInEngine();
            RmepClient client = Library.NewClient(engine.Port);
            // Setting 0 shows every balloon.
            Tray.Enable(client, 0);
            try
            {
                Assert.Equal("Icon_Disconnected", Tray.State);
                client.Connect();
                Tray.WaitFor("Icon_Connected");
                Assert.Equal(new[] { Tray.Status("Status_Connected") }, Tray.Balloons);
                Assert.True(Tray.ClickIcon());

                // Kills the engine process so the client loses its connection; the second Dispose
                // in finally is harmless because Dispose skips Kill once the process has exited.
                engine.Dispose();
                Tray.WaitFor("Icon_Disconnected");
                Assert.Equal(new[] { Tray.Status("Status_Connected"), Tray.Status("Status_Disconnected") }, Tray.Balloons);
            }
            finally
            {
                client.Disconnect();
                Tray.Disable();
                engine.Dispose();
            }
        }

        [Fact]
        public void TrayIconPerStatusAndBalloonsPerSetting()
        {
            // Minimal balloons: only the fallback connection is announced; a disconnect after a
            // reconnect attempt is not.
            using (StandInEngine remote = new StandInEngine())
            {
                // The second engine's port becomes the fallback address, so ConnectToFallback
                // below reaches it.
                StandInEngine local = new StandInEngine();
                RmepClient client = Library.NewClient(remote.Port, local.Port);
                // Setting 1: minimal balloons.
                Tray.Enable(client, 1);
                try
                {
                    client.Connect();
                    Tray.WaitFor("Icon_Connected");
                    // Blocking calls moves the icon to the connecting state; unblocking brings it
                    // back to connected, with no balloon either way.
                    client.updateBlockCalls(true);
                    Tray.WaitFor("Icon_Connecting");
                    client.updateBlockCalls(false);
                    Tray.WaitFor("Icon_Connected");
                    Assert.Empty(Tray.Balloons);

                    client.ConnectToFallback();
                    Tray.WaitFor("Icon_Fallback");
                    Assert.Equal(new[] { Tray.Status("Status_Fallback") }, Tray.Balloons);

                    // Losing the fallback engine turns the icon to disconnected, with no new
                    // balloon at this setting.
                    local.Dispose();
                    Tray.WaitFor("Icon_Disconnected");
                    Assert.Equal(new[] { Tray.Status("Status_Fallback") }, Tray.Balloons);
                }
                finally
                {
                    client.Disconnect();
                    Tray.Disable();
                    local.Dispose();
                }
            }

            // Hidden balloons, and an engine of another major version: the warning icon.
            Version own = typeof(StatusNotification).Assembly.GetName().Version;
            // The engine reports a major version one above the assembly's, e.g. 3.0 against an
            // assembly version 2.x.
            using (StandInEngine other = new StandInEngine(version: (own.Major + 1) + ".0"))
            {
                RmepClient client = Library.NewClient(other.Port);
                // Setting 2 hides all balloons, so the list stays empty through both icon changes.
                Tray.Enable(client, 2);
                try
                {
                    client.Connect();
                    Tray.WaitFor("Icon_Warning");
                    client.Disconnect();
                    Tray.WaitFor("Icon_Disconnected");
                    Assert.Empty(Tray.Balloons);
                }
                finally
                {
                    client.Disconnect();
                    Tray.Disable();
                }
            }
        }

        [Fact]
        public void AboutShowsNameVersionCopyrightAndConnection()
        {
            // Uses the shared connection, so the About window has an established connection to
            // show.
            Tray.Enable(Library.Connect(), 2);
            try
            {
                Tray.Click("ContextMenu_About");
                About about = Tray.Form<About>();
                string[] texts = Tray.OnUi(() => about.Controls.Cast<Control>().Select(c => c.Text).ToArray());
                Version version = typeof(About).Assembly.GetName().Version;
                Assert.Contains(Tray.Str("ApplicationName"), texts);
                // IntPtr.Size is 4 or 8, so the expected text carries 32 or 64.
                Assert.Contains(string.Format(Tray.Str("BitnessFormat"), version, IntPtr.Size * 8), texts);
                Assert.Contains(Tray.Str("CopyrightUrl"), texts);
                Assert.Contains(Tray.Status("Status_Established"), texts);
                Tray.OnUi(() => about.Close());
            }
            finally
            {
                Tray.Disable();
            }
        }

        [Fact]
        public void SettingsReadStoreAndApplyTheMediaSwitches()
        {
            MediaControls mediaControls = MediaEngineLibrary.Instance.Endpoint.MediaControls;
            Tray.Enable(Library.Connect(), 2);
            try
            {
                // Stored as AEC on and MGC off, so the form opens in a known state with the boxes
                // differing.
                MediaEngineLibrary.MediaControlsSettingsStorage.WriteAEC(true);
                MediaEngineLibrary.MediaControlsSettingsStorage.WriteMGC(false);
                Tray.Click("ContextMenu_Settings");
                Settings settings = Tray.Form<Settings>();
                Tray.OnUi(() =>
                {
                    CheckBox[] boxes = settings.Controls.OfType<CheckBox>().ToArray();
                    // The first box is checked against the AEC value and the second against MGC,
                    // in that order.
                    Assert.Equal(new[] { true, false }, boxes.Select(b => b.Checked));
                    boxes[0].Checked = false;
                    boxes[1].Checked = true;
                    ((Button)settings.AcceptButton).PerformClick();
                });

                Assert.Null(Tray.Form<Settings>());
                Assert.False(MediaEngineLibrary.MediaControlsSettingsStorage.ReadAEC());
                Assert.True(MediaEngineLibrary.MediaControlsSettingsStorage.ReadMGC());
                Assert.False(mediaControls.DefaultAcousticEchoCancellation);
                Assert.True(mediaControls.DefaultMicrophoneGainControl);
            }
            finally
            {
                // Both switches are set back on, whatever the test did.
                MediaEngineLibrary.MediaControlsSettingsStorage.WriteAEC(true);
                MediaEngineLibrary.MediaControlsSettingsStorage.WriteMGC(true);
                Tray.Disable();
            }
        }

        /// <summary>
        /// A media call in the given offer/answer state and media modes, whose call info counts
        /// the given received audio packets lost out of a thousand.
        /// </summary>
        static string CallState(string id, string state, string audioMode, string videoMode, int lost)
        {
            // Built by concatenation without escaping, so the id and mode strings must not contain
            // quotes or backslashes.
            return "{\"call_CallID\":\"" + id + "\",\"OfferAnswerState\":\"" + state + "\",\"AudioMode\":\"" + audioMode +
                "\",\"VideoMode\":\"" + videoMode + "\",\"callInfo\":" + CallInfo(id, lost) + "}";
        }

        static string CallInfo(string id, int lost)
        {
            // Audio only: with lost = 50, 950 packets were received and 50 lost, and the form
            // shows 50 lost and a loss of 50 / 1000 = 5.00 %.
            return "{\"CallID\":\"" + id + "\",\"RTPInfo\":{\"CallRTPInfo\":[{\"MediaType\":\"audio\"," +
                "\"CurrentSending\":{\"Codec\":\"G722\",\"PayloadDataRate\":64000}," +
                "\"CurrentReceiving\":{\"Codec\":\"G711\",\"PayloadDataRate\":56000}," +
                "\"TotalSending\":{\"Packets\":1000},\"TotalReceiving\":{\"Packets\":" + (1000 - lost) + ",\"LostPackets\":" + lost + "}}]}}";
        }

        static MediaCall NewCall(string id, string state)
        {
            MediaCall call = null;
            Library.OnDispatcher(() =>
            {
                // The call is created on the library's dispatcher as its own handlers do; the
                // callback hands back the new call.
                MediaEngineLibrary.Instance.Endpoint.MediaCalls.CreateNewCall(id, "sip:local@example.com", "sip:remote@example.com", (sender, result) => call = result, null);
                return 0;
            });
            Wait.Until(() => call != null);
            // The engine's state notification sets the call's offer/answer state, and the wait
            // ends once it has left Idle.
            Library.Engine.Notify("IMediaCallEvents_OnCallState", state);
            Wait.Until(() => call.OfferAnswerState != DVMediaCallOfferAnswerState.DVMCOAS_Idle);
            return call;
        }

        static void Remove(IEnumerable<MediaCall> calls)
        {
            foreach (MediaCall call in calls)
                Library.OnDispatcher(() => { call.Remove(); return 0; });
            Wait.Until(() => calls.All(call => !MediaEngineLibrary.Instance.Endpoint.MediaCalls.AsReadOnlyMap().ContainsKey(call.CallID)));
        }

        /// <summary>
        /// A cell of one of the statistics grids: "gridAudioVideo" (rows: received loss %, received
        /// lost, ...; columns: caption, audio, video, total) or "gridSendRecv".
        /// </summary>
        static string Cell(CallStatistics form, string grid, int column, int row)
        {
            // DataGridView's indexer takes column first, then row.
            return Tray.OnUi(() => (string)((DataGridView)form.Controls[grid])[column, row].Value);
        }

        [Fact]
        public void CallStatisticsShowsRefreshesAndSavesTheActiveCall()
        {
            Tray.Enable(Library.Connect(), 2);
            MediaCall call = NewCall("stats-call", CallState("stats-call", "DVMCOAS_Established", "DVMM_SENDRECV", "DVMM_INACTIVE", 50));
            string file = Path.Combine(TempDir(), "stats.txt");
            try
            {
                Tray.Click("ContextMenu_CallStats");
                CallStatistics form = Tray.Form<CallStatistics>();
                // Column 1 is audio: row 0 is the loss percentage, row 1 the lost count, from the
                // 50 lost in CallState.
                Assert.Equal("5.00", Cell(form, "gridAudioVideo", 1, 0));
                Assert.Equal("50", Cell(form, "gridAudioVideo", 1, 1));
                // In the send/receive grid, column 1 is sending and column 2 receiving; row 3
                // holds the codec.
                Assert.Equal("G722", Cell(form, "gridSendRecv", 1, 3));
                Assert.Equal("G711", Cell(form, "gridSendRecv", 2, 3));

                // Only the call info changes: 150 lost out of 1000.
                Library.Engine.Notify("IMediaCallEvents_OnUpdatedInfo", "{\"call_CallID\":\"stats-call\",\"callInfo\":" + CallInfo("stats-call", 150) + "}");
                // Waits up to 8 seconds for the open form to show the new info; 150 / 1000 then
                // reads 15.00.
                Wait.Until(() => Cell(form, "gridAudioVideo", 1, 1) == "150", 8000);
                Assert.Equal("15.00", Cell(form, "gridAudioVideo", 1, 0));

                Tray.SaveAs(file, () => ((Button)form.Controls["btnSave"]).PerformClick());
                string[] lines = File.ReadAllLines(file);
                // The saved text puts the caption first, then audio, video and total padded into
                // columns, each ending in "|".
                Assert.Contains(lines, line => line.EndsWith(Tray.Str("CallStats_ReceivePacketsLost") + "|  150|    0|  150|"));
                Assert.Contains(lines, line => line.Contains(Tray.Str("CallStats_AudioCodec")) && line.Contains("G722|") && line.Contains("G711|"));
                Tray.OnUi(() => form.Close());
            }
            finally
            {
                Remove(new[] { call });
                Tray.Disable();
            }
        }

        [Fact]
        public void CallStatisticsPicksTheCallWithTwoWayAudio()
        {
            Tray.Enable(Library.Connect(), 2);
            // In creation order: a finished call and an inactive one never count; a call with
            // two-way audio wins over a later active one.
            MediaCall[] calls =
            {
                NewCall("pick-finished", CallState("pick-finished", "DVMCOAS_Finished", "DVMM_SENDRECV", "DVMM_SENDRECV", 1)),
                NewCall("pick-twoway", CallState("pick-twoway", "DVMCOAS_Established", "DVMM_SENDRECV", "DVMM_INACTIVE", 2)),
                NewCall("pick-video", CallState("pick-video", "DVMCOAS_EstablishedICEInProgress", "DVMM_INACTIVE", "DVMM_RECVONLY", 3)),
                NewCall("pick-inactive", CallState("pick-inactive", "DVMCOAS_Established", "DVMM_INACTIVE", "DVMM_INACTIVE", 4))
            };
            try
            {
                Tray.Click("ContextMenu_CallStats");
                CallStatistics form = Tray.Form<CallStatistics>();
                // "2" is the lost count of the two-way audio call, so that call was the one
                // picked.
                Assert.Equal("2", Cell(form, "gridAudioVideo", 1, 1));
                Tray.OnUi(() => form.Close());

                // Once the two-way call has failed it no longer counts, so the form falls back to
                // the active video call, whose lost count is 3.
                Library.Engine.Notify("IMediaCallEvents_OnCallState", CallState("pick-twoway", "DVMCOAS_Failed", "DVMM_SENDRECV", "DVMM_INACTIVE", 2));
                Wait.Until(() => calls[1].OfferAnswerState == DVMediaCallOfferAnswerState.DVMCOAS_Failed);
                Tray.Click("ContextMenu_CallStats");
                form = Tray.Form<CallStatistics>();
                Assert.Equal("3", Cell(form, "gridAudioVideo", 1, 1));
                Tray.OnUi(() => form.Close());
            }
            finally
            {
                Remove(calls);
                Tray.Disable();
            }
        }

        /// <summary>
        /// The entries of a zip file with their contents (Mono keeps the "./" that ZipUtil puts
        /// before each name in the part name).
        /// </summary>
        static Dictionary<string, string> Unzip(string file)
        {
            // Opened as a packaging archive; each part's name becomes the dictionary key with
            // "/./" reduced to "/".
            using (Package package = Package.Open(file, FileMode.Open, FileAccess.Read))
                return package.GetParts().ToDictionary(part => part.Uri.ToString().Replace("/./", "/"), part => new StreamReader(part.GetStream()).ReadToEnd());
        }

        [Fact]
        public void CollectLogsZipsTheLogFolder()
        {
            string logs = Path.Combine(TempDir(), "logs");
            Directory.CreateDirectory(Path.Combine(logs, "MediaEngine.Net.1"));
            File.WriteAllText(Path.Combine(logs, "MediaEngine.Net.1", "MediaEngine.Net.1.txt"), "log line");
            File.WriteAllText(Path.Combine(logs, "crash.dmp"), "dump");
            string zip = Path.Combine(TempDir(), "logs.zip");
            // The previous value is kept so finally can put it back.
            string previous = Environment.GetEnvironmentVariable("OBROTRO_HDXRT_TEMP");
            Environment.SetEnvironmentVariable("OBROTRO_HDXRT_TEMP", logs);
            // No client: collecting logs needs no connection.
            Tray.Enable(null, 2);
            try
            {
                Tray.SaveAs(zip, () => Tray.Item("ContextMenu_Logs").PerformClick());
                Dictionary<string, string> entries = Unzip(zip);
                Assert.Equal("log line", entries["/logs/MediaEngine.Net.1/MediaEngine.Net.1.txt"]);
                // The dump file is in the archive, but with empty contents.
                Assert.Equal("", entries["/logs/crash.dmp"]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("OBROTRO_HDXRT_TEMP", previous);
                Tray.Disable();
            }
        }

        [Fact]
        public void ZipDirectoryTakesFilesPerMode()
        {
            string logs = Path.Combine(TempDir(), "logs");
            Directory.CreateDirectory(Path.Combine(logs, "sub"));
            foreach (string name in new[] { "copy.txt", "proceed.txt", "truncate.txt", "skip.txt", "sub/deep.txt" })
                File.WriteAllText(Path.Combine(logs, name), name);
            string zip = Path.Combine(TempDir(), "modes.zip");

            // The folder is given with a trailing "/"; each file's mode comes from its name.
            ZipUtil.ZipDirectory(zip, FileMode.Create, logs + "/", file =>
                file.Name == "copy.txt" ? ProceesFileMode.CopyFile :
                file.Name == "truncate.txt" ? ProceesFileMode.Truncate :
                file.Name == "skip.txt" ? ProceesFileMode.Skip : ProceesFileMode.Proceed);

            // Skip leaves the file out, Truncate keeps an empty entry, CopyFile and Proceed keep
            // the contents, and files in subfolders keep their relative path.
            Assert.Equal(new Dictionary<string, string>
            {
                ["/copy.txt"] = "copy.txt",
                ["/proceed.txt"] = "proceed.txt",
                ["/truncate.txt"] = "",
                ["/sub/deep.txt"] = "sub/deep.txt"
            }, Unzip(zip));
        }

        [Fact]
        public void HelpOpensTheHelpAddress()
        {
            // Process.Start looks the address up as a program on the PATH first: a program at
            // that path stands in for the browser and records that it was started.
            string dir = TempDir();
            // The help address resource is used as a relative path under the folder; any folders
            // it names are created below.
            string opener = Path.Combine(dir, Tray.Str("HelpUrl"));
            Directory.CreateDirectory(Path.GetDirectoryName(opener));
            // The script writes the path it was started as into "opened".
            File.WriteAllText(opener, "#!/bin/sh\necho \"$0\" > \"" + Path.Combine(dir, "opened") + "\"\n");
            Process.Start("chmod", "+x \"" + opener + "\"").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Putting the folder first on PATH makes it win the lookup; finally puts the old PATH
            // back.
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            Tray.Enable(null, 2);
            try
            {
                Tray.Click("ContextMenu_Help");
                Wait.Until(() => File.Exists(Path.Combine(dir, "opened")));
                // The file exists as soon as the shell's redirection creates it, so a short pause
                // lets the write finish before it is read.
                Thread.Sleep(100);
                Assert.Equal(dir + "/" + Tray.Str("HelpUrl"), File.ReadAllText(Path.Combine(dir, "opened")).Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Tray.Disable();
            }
        }
    }
}
