/*
 * Writes timestamped log lines to a text file in a directory created at startup, starts a new file
 * when the current one grows past a size limit, and prunes old files and directories to limits
 * read from the registry. The static constructor does all setup once. It returns early when file
 * logging is disabled, otherwise it creates the directory and the first file and only then loads
 * the limits and prunes; if that setup fails, the error goes to the Windows Event Log. Instances
 * carry only a category. Every write, from any instance or thread, goes through DoLog under one
 * lock on the Logger type, which checks the file size after each line.
 */
namespace MediaEngine.Logging
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using MediaEngine.Utils;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Customized logging.
    /// </summary>
    public class Logger
    {
        #region Log file rotation defaults

        /// <summary>
        /// Rotation limits, read once from the current user's registry, each with a default value
        /// and a lower and an upper bound.
        /// </summary>
        private class LogConfig
        {
            public readonly int MaxDirs;
            public readonly int MaxFiles;
            public readonly int MaxFileSize;

            public LogConfig()
            {
                string configPath = RegistrySettings.MediaEngineRootPath + "\\\\DebugLogging";
                int defMaxDirs = 7;
                int defMaxFiles = 20;
                // 4 MiB.
                int defMaxFileSize = 4 * 1024 * 1024;

                MaxDirs = RegistrySettings.Read(RegistryRootKey.CurrentUserOnly, configPath, "NumberOfFileSets", defMaxDirs, new int?(1), new int?(256));
                MaxFiles = RegistrySettings.Read(RegistryRootKey.CurrentUserOnly, configPath, "NumberOfFilesInEachSet", defMaxFiles, new int?(1), new int?(256));
                MaxFileSize = RegistrySettings.Read(RegistryRootKey.CurrentUserOnly, configPath, "MaxFileSize", defMaxFileSize, new int?(1024), new int?(1024 * 1024 * 1024)); // between 1K and 1G

            }
        }

        #endregion

        /// <summary>
        /// The current file; checkFileSize refreshes it to read its size on disk.
        /// </summary>
        private static FileInfo logFile;
        private static StreamWriter logStream;
        /// <summary>
        /// Stays null when setup fails before it is built, which turns every rotation method into a
        /// no-op.
        /// </summary>
        private static LogConfig logConfig;
        /// <summary>
        /// Read once in the static constructor; when true, Log and LogRaw return at once and no
        /// directory or file is created.
        /// </summary>
        private static bool disableFileLogging;

        #region Category

        /// <summary>
        /// Source label placed in each line's prefix, built by the instance constructor.
        /// </summary>
        private string category;

        /// <summary>
        /// Gets/sets the optional <see cref="Thread"/> name to be used in log lines under this thread.
        /// </summary>
        [ThreadStatic]
        public static string ThreadName;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes static members of the <see cref="Logger"/> class.
        /// </summary>
        static Logger()
        {
            disableFileLogging = RegistrySettings.Read(RegistryRootKey.CurrentUserOnly, RegistrySettings.ConnectorRootPath, "DisableFileLogging", false);
            if (disableFileLogging)
            {
                return;
            }

            string logDir = null;

            try
            {
                // A sortable timestamp, so directory names sort by time; expireDirs relies on this
                // when it orders by name.
                string timestamp = DateTime.Now.ToString("yyyyMMdd.HHmmssfff");

                logDir = GetPath() + @"\" + string.Format("MediaEngine.Net.{0}", timestamp);
                if (!Directory.Exists(logDir))
                {
                    Directory.CreateDirectory(logDir);
                }
                createLogFile(logDir);
            }
            catch (Exception ex)
            {
                // With no file, logStream stays null, so later writes produce no output but still
                // do not throw.
                fatalLogError("Cannot setup log", ex);
                return;
            }

            // Needs to be initialized after the creating of log
            try
            {
                // Built only after the file exists, so that the rotation error below can be
                // written to it.
                logConfig = new LogConfig();

                // Runs after the new directory exists, so that directory counts toward MaxDirs; it
                // has the newest name, so it is not among the ones removed.
                expireDirs();

                expireFiles(logDir);
            }
            catch (Exception e)
            {
                /// Setup a logger for this errors
                Logger logger = new Logger(typeof(Logger));
                // Rotation errors are written to the file just opened and do not stop logging.
                logger.Error("Log rotation error", e);

                return;
            }
        }

        #endregion Constructor 

        /// <summary>
        /// The environment-variable override wins when set; otherwise a fixed subfolder of the
        /// user's temp directory is used.
        /// </summary>
        public static string GetPath()
        {
            string hdxrtTmpDir = System.Environment.GetEnvironmentVariable("OBROTRO_HDXRT_TEMP");
            return hdxrtTmpDir ?? Path.GetTempPath() + @"\Obrotro\HDXRTConnector";
        }

        public static string GetAudioTranscoderPath()
        {
            string hdxrtTmpDir = System.Environment.GetEnvironmentVariable("OBROTRO_HDXRT_TEMP");
            // Uses the same override, so when it is set, both methods return the same directory.
            return hdxrtTmpDir ?? Path.GetTempPath()+ @"\Obrotro\AudioTranscoder";
        }

        /// <summary>
        /// Called at startup and on each size rollover; the millisecond timestamp in the name makes
        /// new files sort after old ones.
        /// </summary>
        private static void createLogFile(string dir)
        {
            string timestamp = DateTime.Now.ToString("yyyyMMdd.HHmmssfff");

            string path = dir + "\\" + string.Format("MediaEngine.Net.{0}.txt", timestamp);

            // Create log file if it doesn't exist.
            new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.Write).Close();

            // AutoFlush on the writer below keeps the length on disk current, which checkFileSize
            // reads through this FileInfo; the encoding writes no byte-order mark.
            logFile = new FileInfo(path);

            // Get the stream after the file creation
            logStream = new StreamWriter(path, true, new System.Text.UTF8Encoding(false)) { AutoFlush = true };
        }

        #region Log rotation

        /// <summary>
        /// Remove too old log dirs.
        /// </summary>
        private static void expireDirs()
        {
            if (logConfig == null)
            {
                return;
            }

            DirectoryInfo logDir = new DirectoryInfo(GetPath());
            DirectoryInfo[] dirs = logDir.GetDirectories("MediaEngine.Net.*");
            // Keeps the newest MaxDirs directories; for example, 9 directories with MaxDirs 7
            // delete the 2 with the smallest names, together with their contents.
            if (dirs.Length > logConfig.MaxDirs)
            {
                DirectoryInfo[] oldestDirs = dirs.OrderBy(d => d.FullName).Take(dirs.Length - logConfig.MaxDirs).ToArray();
                foreach (DirectoryInfo d in oldestDirs)
                {
                    d.Delete(true);
                }
            }
        }

        /// <summary>
        /// Remove too old log files in a dir.
        /// </summary>
        private static void expireFiles(string dirPath)
        {
            if (logConfig == null)
            {
                return;
            }

            DirectoryInfo dirInfo = new DirectoryInfo(dirPath);
            FileInfo[] files = dirInfo.GetFiles("MediaEngine.Net.*");
            if (files.Length > logConfig.MaxFiles)
            {
                // Same rule for files: with 22 files and MaxFiles 20, the 2 oldest names are
                // deleted.
                FileInfo[] oldestFiles = files.OrderBy(f => f.FullName).Take(files.Length - logConfig.MaxFiles).ToArray();
                foreach (FileInfo f in oldestFiles)
                {
                    f.Delete();
                }
            }
        }

        /// <summary>
        /// Start a new log file if the old one reaches max size limit.
        /// </summary>
        private static void checkFileSize()
        {
            if (logConfig == null)
            {
                return;
            }

            // Refresh is needed because FileInfo caches Length from when it was last read.
            logFile.Refresh();
            // With the default 4 MiB limit, the line that pushes the file past 4194304 bytes is
            // the last line in it, and the next line goes to a new file.
            if (logFile.Length > logConfig.MaxFileSize)
            {
                if (logStream != null) logStream.Close();
                // Same directory, new timestamped name; pruning then cuts the set back to
                // MaxFiles.
                createLogFile(logFile.DirectoryName);

                expireFiles(logFile.DirectoryName);
            }
        }

        #endregion

        #region Fatal failures

        /// <summary>
        /// Log error to the Event Log.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="e">The exception.</param>
        private static void fatalLogError(string message, Exception e)
        {
            // Event Log fallback for when the file itself fails; only the exception's stack trace
            // is recorded after the message.
            string source = "MediaEngine.Net";
            try
            {
                // Creating the source can fail without sufficient rights; any failure here is
                // swallowed, so logging never throws to its caller.
                if (!EventLog.SourceExists(source))
                {
                    EventLog.CreateEventSource(source, "Application");
                }
                EventLog.WriteEntry(source, message + ": " + e.StackTrace, EventLogEntryType.Warning);
            }
            catch (Exception)
            {
                // Swallow this error
                return;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// A string category is used as is, a Type by its name, and any other object by its type's
        /// name; a subcategory is appended after a dot, so (typeof(JsonRpcClient), "Pipe") gives
        /// "JsonRpcClient.Pipe".
        /// </summary>
        public Logger(object category, object subcategory = null)
        {
            if (category is string)
            {
                this.category = (string)category;
            }
            else if (category is Type)
            {
                this.category = ((Type)category).Name;
            }
            else
            {
                this.category = category.GetType().Name;
            }

            if (subcategory != null)
            {
                if (subcategory is string)
                {
                    this.category = this.category + "." + (string)subcategory;
                }
                else if (subcategory is Type)
                {
                    this.category = this.category + "." + ((Type)subcategory).Name;
                }
                else
                {
                    this.category = this.category + "." + subcategory.GetType().Name;
                }
            }
        }

        #endregion

        #region Methods entry and exit

        /// <summary>
        /// NoInlining keeps this method in its own stack frame, so StackFrame(1) is the real
        /// caller, for example Connect when called from JsonRpcClient.Connect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MethodEnter(params object[] args)
        {
            var calledFrom = new StackFrame(1, true).GetMethod().Name;

            if (args.Length == 0)
            {
                Debug(string.Format("{0}", calledFrom));
            }
            else
            {
                // Arguments are joined with no separator: MethodEnter("id=", 5) called from
                // Connect logs "Connect: id=5".
                Debug(string.Format("{0}: {1}", calledFrom, string.Join("", args)));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MethodExit(params object[] args)
        {
            var calledFrom = new StackFrame(1, true).GetMethod().Name;

            if (args.Length == 0)
            {
                Debug(string.Format("{0}: Exit", calledFrom));
            }
            else
            {
                Debug(string.Format("{0}: Exit: {1}", calledFrom, string.Join("", args)));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MethodNotImplemented()
        {
            var calledFrom = new StackFrame(1, true).GetMethod().Name;
            Error(string.Format("{0}: Not implemented", calledFrom));
        }

        #endregion

        #region Log methods

        public void Debug(string message)
        {
            Log("Debug", message);
        }

        public void Error(string message)
        {
            Log("Error", message);
        }

        public void Error(Exception e)
        {
            Log("Error", e.ToString());
        }

        public void Error(string message, Exception e)
        {
            Log("Error", message + "\n" + e.ToString());
        }

        /// <summary>
        /// All instances share one lock on the Logger type, so lines from different threads do not
        /// interleave and a rollover cannot run during another write.
        /// </summary>
        private void Log(string level, string message)
        {
            if (disableFileLogging)
            {
                return;
            }

            lock (typeof(Logger))
            {
                // Always output with en-US culture. DateTimeFormatInfo specifies US date and time formats.
                DateTimeFormatInfo dtfi = new CultureInfo("en-US", false).DateTimeFormat;
                // The time uses the pattern "MMM dd HH:mm:ss.fff" with US month names, whatever
                // the machine's culture.
                string timestamp = DateTime.Now.ToString("MMM dd HH:mm:ss.fff", dtfi);
                // The prefix is assembly name, [process id], time, [thread], category and level,
                // followed by a colon; ThreadName is per thread, so only threads that set it show
                // a name instead of their managed id.
                string prefix = string.Format("{0}[{1}]: {2} [{3}] {4} {5}: ",
                        Assembly.GetExecutingAssembly().GetName().Name,
                        Process.GetCurrentProcess().Id,
                        timestamp,
                        (ThreadName != null) ? ThreadName : Thread.CurrentThread.ManagedThreadId.ToString(),
                        category,
                        level);

                DoLog(prefix, message);
            }
        }

        /// <summary>
        /// Log the server logs, in raw format.
        /// </summary>
        public void LogRaw(string message)
        {
            // LogRaw takes the same lock that Log uses.
            if (disableFileLogging)
            {
                return;
            }

            lock (typeof(Logger))
            {
                // No prefix: the text is written as received, but still split into lines and
                // size-checked.
                DoLog("", message);
            }
        }

        private void DoLog(string prefix, string message)
        {
            try
            {
                char[] trimEnd = {'\0'};
                // Splitting on CR and LF with empty entries removed turns text, a CRLF, a blank
                // line and more text into two prefixed lines; blank lines are dropped.
                foreach (var line in message.Split(CRLF, StringSplitOptions.RemoveEmptyEntries))
                {
                    string l = prefix + line;
                    // Trim ending null characters
                    l = l.TrimEnd(trimEnd);
                    // Skipped when setup failed, so the Event Log record is the only trace.
                    if (logStream != null) logStream.WriteLine(l);
                    // Checked after every line, so one long multi-line message can roll over to a
                    // new file partway through.
                    checkFileSize();
                }
            }
            catch (Exception e)
            {
                // Discard error and continue running
                fatalLogError("Cannot write to the log", e);
            }
        }
        #endregion

        /// <summary>
        /// Separators for DoLog's split; each character splits on its own.
        /// </summary>
        private static char[] CRLF = { '\r', '\n' };
    }
}
