using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using MediaEngine.Model;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Microsoft.Win32;
using Xunit;

// The library keeps one connection for the whole process (RmepObject's connected client, the
// MediaEngineLibrary singleton), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MediaEngine.Tests
{
    /// <summary>
    /// A running stubs/MediaEngine process.
    /// </summary>
    public sealed class StandInEngine : IDisposable
    {
        public readonly int Port;
        public readonly string DevicesFile;
        readonly Process process;

        public StandInEngine(int port = 0, string devicesFile = null, string version = null)
        {
            DevicesFile = devicesFile;
            string args = "--port " + port + (devicesFile != null ? " --devices \"" + devicesFile + "\"" : "") +
                (version != null ? " --version " + version : "");
            process = Process.Start(new ProcessStartInfo("mono", "\"" + FindStub("MediaEngine", "MediaEngineStandIn.exe") + "\" " + args)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            string line = process.StandardOutput.ReadLine();
            Assert.StartsWith("listening on port ", line);
            Port = int.Parse(line.Substring("listening on port ".Length));
        }

        /// <summary>
        /// The folder of the test assembly (bin/Configuration/net48/).
        /// </summary>
        public static readonly string TestDirectory = Path.GetDirectoryName(typeof(StandInEngine).Assembly.Location) + "/";

        /// <summary>
        /// Path of a stand-in's build output (stubs/Name/bin/Configuration/net48/File).
        /// </summary>
        public static string FindStub(string name, string file)
        {
            string dir = StandInEngine.TestDirectory;
            while (dir != null && !Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            string configuration = new DirectoryInfo(StandInEngine.TestDirectory).Parent.Name;
            return Path.Combine(dir, "stubs", name, "bin", configuration, "net48", file);
        }

        /// <summary>
        /// Makes the engine send a notification to its clients.
        /// </summary>
        public void Notify(string msgId, string json)
        {
            process.StandardInput.WriteLine("notify " + msgId + " " + json);
            process.StandardInput.Flush();
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
        }
    }

    /// <summary>
    /// The library connected to a shared stand-in engine, as the connector platform connects it.
    /// </summary>
    public static class Library
    {
        static StandInEngine engine;
        static RmepClient client;

        public static StandInEngine Engine
        {
            get { Connect(); return engine; }
        }

        public static string DevicesFile { get { Connect(); return engine.DevicesFile; } }

        /// <summary>
        /// Connects the library to the shared engine unless it already is.
        /// </summary>
        public static RmepClient Connect()
        {
            if (engine == null)
            {
                string devices = Path.Combine(Path.GetTempPath(), "standin-devices-" + Process.GetCurrentProcess().Id + ".json");
                File.WriteAllText(devices, File.ReadAllText(Path.Combine(StandInEngine.TestDirectory, "devices.json")));
                engine = new StandInEngine(devicesFile: devices);
            }
            if (client == null || RmepObject.ConnectedClient != client)
            {
                if (client != null)
                    client.Disconnect();
                client = NewClient(engine.Port);
                // The model registers its handlers when first touched: before the devices arrive.
                Assert.NotNull(MediaEngineLibrary.Instance.Endpoint);
                client.Connect();
                Wait.Until(() => client.Status == ClientStatus.Connected && RmepObject.ConnectedClient == client);
                Wait.Until(() => MediaEngineLibrary.Instance.Endpoint.MediaControls.AvailableAudioInputDevices.Count > 0);
            }
            return client;
        }

        /// <summary>
        /// A client whose engine address setting points at the given local port.
        /// </summary>
        public static RmepClient NewClient(int port, int fallbackPort = 0)
        {
            using (EngineAddress(port, fallbackPort))
                return new RmepClient();
        }

        /// <summary>
        /// Points the engine address settings at local ports until disposed, then puts back what
        /// the user had.
        /// </summary>
        public static IDisposable EngineAddress(int port, int fallbackPort = 0)
        {
            object address, fallback;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistrySettings.ConnectorRootPath))
            {
                address = key.GetValue("MediaEngineAddress");
                fallback = key.GetValue("FallbackMediaEngineAddress");
                key.SetValue("MediaEngineAddress", "localhost:" + port);
                key.SetValue("FallbackMediaEngineAddress", "localhost:" + (fallbackPort != 0 ? fallbackPort : port + 1));
            }
            return new Restore(() =>
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistrySettings.ConnectorRootPath))
                {
                    foreach (var value in new[] { Tuple.Create("MediaEngineAddress", address), Tuple.Create("FallbackMediaEngineAddress", fallback) })
                    {
                        if (value.Item2 == null)
                            key.DeleteValue(value.Item1, false);
                        else
                            key.SetValue(value.Item1, value.Item2);
                    }
                }
            });
        }

        sealed class Restore : IDisposable
        {
            readonly Action action;
            public Restore(Action action) { this.action = action; }
            public void Dispose() { action(); }
        }

        /// <summary>
        /// Runs the action on the library's dispatcher and waits for it, as the library's own
        /// handlers run.
        /// </summary>
        public static T OnDispatcher<T>(Func<T> action)
        {
            return OnDispatcher(CallDispatcher.Default, action, 10000);
        }

        /// <summary>
        /// Runs the action on the given dispatcher and waits for it, passing on its exception.
        /// </summary>
        public static T OnDispatcher<T>(CallDispatcher dispatcher, Func<T> action, int timeoutMs)
        {
            T result = default(T);
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            dispatcher.AsyncInvoke(() =>
            {
                try { result = action(); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            Assert.True(done.WaitOne(timeoutMs), "dispatcher timed out");
            if (error != null)
                throw new Exception("on dispatcher", error);
            return result;
        }
    }

    public static class Wait
    {
        /// <summary>
        /// Waits until the condition holds; fails the test after the timeout.
        /// </summary>
        public static void Until(Func<bool> condition, int timeoutMs = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < timeoutMs, "condition not met in time");
                Thread.Sleep(20);
            }
        }
    }
}
