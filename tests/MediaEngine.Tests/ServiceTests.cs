/*
 * Runs end-to-end tests of the service process and of the JSON-RPC pieces it shares with the
 * library. RunningService starts the built service executable under mono-service, with a temporary
 * folder of its own for its repository, lock file and logs. Before a test uses it, the constructor
 * waits until its named pipe accepts a connection and its SIGTERM handler is installed. Disposal
 * stops it with SIGTERM and kills it only if it is still running, then deletes the folder. Tests
 * talk to it through raw framed JSON on the pipe or through JsonRpcClient, and read what it
 * published back from the repository's JSON file. The CEIP test instead runs CeipServer in-process
 * on a pipe of its own.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MediaEngine.CEIP;
using MediaEngine.JsonRpc;
using MediaEngine.Model;
using MediaEngine.WMI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MediaEngine.Tests
{
    /// <summary>
    /// The service (002) started as the README starts it: mono-service, stopped with SIGTERM. Its
    /// WMI stand-in and its logs use a folder of its own.
    /// </summary>
    sealed class RunningService : IDisposable
    {
        /// <summary>
        /// The pipe name the service listens on; Connect uses it, and the permission check builds
        /// its socket path from it.
        /// </summary>
        public const string PipeName = "{81C4979F-2441-4736-B0D0-CA9EBB40DDB1}";
        public readonly Process Process;
        /// <summary>
        /// A GUID-named temp folder for each instance, so runs never share a repository or logs;
        /// Dispose deletes it.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "service-test-" + Guid.NewGuid());

        public RunningService()
        {
            string dir = StandInEngine.TestDirectory;
            // Walks up from the test output folder, one level per pass, until a folder holding
            // MediaEngineNetService is found.
            while (!Directory.Exists(Path.Combine(dir, "MediaEngineNetService")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            // The test folder's parent name is taken as the build configuration, e.g.
            // ".../bin/Debug/net48" gives "Debug", so the service of the same configuration is
            // started.
            string configuration = new DirectoryInfo(StandInEngine.TestDirectory).Parent.Name;
            string exe = Path.Combine(dir, "MediaEngineNetService", "bin", configuration, "net48", "MediaEngineNetService.exe");
            Directory.CreateDirectory(folder);
            // --no-daemon keeps mono-service in the foreground as this child, so Process.Id is the
            // service's process; -l: puts its lock file inside the private folder.
            var start = new ProcessStartInfo("mono-service", "--no-daemon -l:" + Path.Combine(folder, "lock") + " \"" + exe + "\"") { UseShellExecute = false };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // Instances reads the repository file from this same folder.
            start.EnvironmentVariables["WMI_REPOSITORY_DIR"] = Path.Combine(folder, "wmi");
            // Its logs stay apart: each new log folder expires the oldest ones, the test process's too.
            start.EnvironmentVariables["OBROTRO_HDXRT_TEMP"] = Path.Combine(folder, "logs");
            Process = Process.Start(start);
            try
            {
                // Opening and closing one connection proves the pipe is up before the signal check
                // starts polling.
                using (Connect()) { }
                // mono-service handles SIGTERM (OnStop) from just after OnStart; a SIGTERM before
                // that would only kill it.
                Wait.Until(() => (Convert.ToUInt64(File.ReadAllLines("/proc/" + Process.Id + "/status")
                    .First(l => l.StartsWith("SigCgt:")).Substring(7).Trim(), 16) & (1UL << 14)) != 0);
            }
            catch
            {
                // A failed start still stops the process and deletes the folder before the
                // exception goes on.
                Dispose();
                throw;
            }
        }

        public static NamedPipeClientStream Connect()
        {
            var pipe = new NamedPipeClientStream(".", PipeName, PipeDirection.InOut);
            // Waits up to 10 seconds for the server and throws a TimeoutException if it never
            // appears.
            pipe.Connect(10000);
            return pipe;
        }

        /// <summary>
        /// Sends one framed message and returns the reply.
        /// </summary>
        public static JObject Call(PipeStream pipe, string json)
        {
            // The read runs on a task so a missing reply fails the assertion after 10 seconds
            // instead of blocking the test forever.
            JsonRpcPipeFraming.Write(pipe, Encoding.UTF8.GetBytes(json));
            var reply = Task.Run(() => JsonRpcPipeFraming.Read(pipe));
            Assert.True(reply.Wait(10000), "no reply");
            return JObject.Parse(Encoding.UTF8.GetString(reply.Result));
        }

        /// <summary>
        /// The current instances of a class, as a reader outside the service sees them.
        /// </summary>
        public JArray Instances(string className)
        {
            string path = Path.Combine(folder, "wmi", "root.Obrotro_HDXRTConnector.json");
            // The service writes one JSON object keyed by class name; a missing file or class
            // gives an empty array rather than null.
            return File.Exists(path) ? (JArray)JObject.Parse(File.ReadAllText(path))[className] ?? new JArray() : new JArray();
        }

        public void Stop()
        {
            // Waiting for kill only ensures the signal was sent; the service then has 10 seconds
            // to exit.
            Process.Start("kill", "-TERM " + Process.Id).WaitForExit();
            Assert.True(Process.WaitForExit(10000), "service did not stop");
        }

        public void Dispose()
        {
            try
            {
                // A SIGTERM stop is tried first so OnStop runs; the finally kills the process if
                // Stop threw or the process is still alive, and only then is the folder deleted.
                if (!Process.HasExited)
                    Stop();
            }
            finally
            {
                if (!Process.HasExited)
                    Process.Kill();
            }
            Directory.Delete(folder, true);
        }
    }

    public class ServiceTests
    {
        [Fact]
        public void ServiceRunsUnderMonoServiceForEveryLocalUserAndStopsOnSigterm()
        {
            using (var service = new RunningService())
            {
                using (var pipe = RunningService.Connect())
                {
                    // On a fresh service RevokeConnector has nothing to revoke and answers false,
                    // while OptOutCeipMetrics answers true.
                    Assert.False((bool)RunningService.Call(pipe, "{\"jsonrpc\":\"2.0\",\"method\":\"RevokeConnector\",\"id\":1}")["result"]);
                    Assert.True((bool)RunningService.Call(pipe, "{\"jsonrpc\":\"2.0\",\"method\":\"OptOutCeipMetrics\",\"id\":2}")["result"]);
                }
                // The service runs as root here: other local users may open its socket.
                var stat = Process.Start(new ProcessStartInfo("stat", "-c %a " + Path.Combine(Path.GetTempPath(), "CoreFxPipe_" + RunningService.PipeName))
                    { UseShellExecute = false, RedirectStandardOutput = true });
                // "666" means read and write for owner, group and everyone else.
                Assert.Equal("666", stat.StandardOutput.ReadToEnd().Trim());

                // mono-service exits with 0 only through its SIGTERM handler, which runs OnStop.
                service.Stop();
                // Exit code 0 is expected only when the process ended through its SIGTERM handler.
                Assert.Equal(0, service.Process.ExitCode);
            }
        }

        /// <summary>
        /// Every child carries the client and call IDs, with Hop counted from 1; e.g. audioHops 2
        /// gives two audio entries with hops 1 and 2.
        /// </summary>
        static JObject WmiCall(string clientId, string id, string mode, int audioHops, int videoHops, int streams)
        {
            Func<int, JObject> child = hop => new JObject { ["RTC_ClientID"] = clientId, ["Call_ID"] = id, ["Hop"] = hop };
            return new JObject
            {
                ["RTC_ClientID"] = clientId, ["Call_ID"] = id, ["Audio_Mode"] = mode,
                ["Simulcast_Info"] = new JArray(Enumerable.Range(1, streams).Select(child)),
                ["TraceRoute_Audio_List"] = new JArray(Enumerable.Range(1, audioHops).Select(child)),
                ["TraceRoute_Video_List"] = new JArray(Enumerable.Range(1, videoHops).Select(child))
            };
        }

        [Fact]
        public void WmiClientPublishesThroughTheServiceAndItsDisconnectRevokesEverything()
        {
            // The library exists before it connects, as the connector creates it.
            var controls = MediaEngineLibrary.Instance.Endpoint.MediaControls;
            var rmep = Library.Connect();
            // The engine's original device list is kept so the finally block can restore it for
            // later tests.
            JObject devices = JObject.Parse(File.ReadAllText(Library.DevicesFile));
            using (var service = new RunningService())
            {
                var jsonRpc = new JsonRpcClient(RunningService.PipeName);
                // The WmiClient is created on the library's dispatcher thread.
                var wmi = Library.OnDispatcher(() => new WmiClient(jsonRpc, rmep));
                // WMI clients of earlier tests stay subscribed to the library and publish too.
                string id = (string)typeof(WmiClient).GetField("ClientID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wmi);
                Func<string, JToken[]> mine = className => service.Instances(className).Where(o => (string)o["RTC_ClientID"] == id).ToArray();
                try
                {
                    // The connector instance appears once the WmiClient has published itself
                    // through the service.
                    Wait.Until(() => mine("Obrotro_HDXRTConnector").Length == 1);
                    Assert.Equal("Session User", (string)mine("Obrotro_HDXRTConnector")[0]["RTC_User"]);

                    // Devices follow the engine's list: a changed one is updated, a gone one revoked.
                    Func<string, string, JObject> device = (type, name) => new JObject { ["Type"] = type, ["UniqueId"] = name, ["Name"] = name, ["IsAvailable"] = true };
                    // Edits go to a deep copy so devices stays the original list for the restore.
                    var list = (JObject)devices.DeepClone();
                    list["availableVideoInputDevices"] = new JArray(device("DVDT_VideoCapture", "cam"));
                    list["availableAudioInputDevices"] = new JArray(device("DVDT_AudioCapture", "mic1"), device("DVDT_AudioCapture", "mic2"));
                    list["availableAudioOutputDevices"] = new JArray(device("DVDT_AudioRender", "spk"));
                    Func<string[]> names = () => mine("Obrotro_HDXRTConnector_Device").Select(d => (string)d["Device_Name"]).OrderBy(n => n).ToArray();
                    Library.Engine.Notify("IEndpointEvents_OnDeviceAvailabilityChanged", list.ToString(Formatting.None));
                    Wait.Until(() => names().SequenceEqual(new[] { "cam", "mic1", "mic2", "spk" }));
                    ((JArray)list["availableAudioInputDevices"]).RemoveAt(1);
                    list["availableAudioInputDevices"][0]["Name"] = "renamed";
                    Library.Engine.Notify("IEndpointEvents_OnDeviceAvailabilityChanged", list.ToString(Formatting.None));
                    Wait.Until(() => names().SequenceEqual(new[] { "cam", "renamed", "spk" }));

                    // A call and its children; an update replaces the children; a revoke takes all.
                    jsonRpc.Send(new JsonRpcRequest("PublishCall", WmiCall(id, "c1", "Send", 2, 1, 1), JsonRpcClient.UniqueRequestId));
                    Wait.Until(() => mine("Obrotro_HDXRTConnector_Call").Length == 1 &&
                        mine("Obrotro_HDXConnector_TraceRoute_Audio").Length == 2 &&
                        mine("Obrotro_HDXConnector_TraceRoute_Video").Length == 1 &&
                        mine("Obrotro_HDXRTConnector_Simulcast_Stream").Length == 1);
                    // The same call ID with 1 audio hop, 2 video hops and no stream: the counts
                    // match the new call alone, so old children are replaced, not added to.
                    jsonRpc.Send(new JsonRpcRequest("PublishCall", WmiCall(id, "c1", "SendReceive", 1, 2, 0), JsonRpcClient.UniqueRequestId));
                    Wait.Until(() => (string)mine("Obrotro_HDXRTConnector_Call").Single()["Audio_Mode"] == "SendReceive" &&
                        mine("Obrotro_HDXConnector_TraceRoute_Audio").Length == 1 &&
                        mine("Obrotro_HDXConnector_TraceRoute_Video").Length == 2 &&
                        mine("Obrotro_HDXRTConnector_Simulcast_Stream").Length == 0);
                    // RevokeCall takes only the call ID and removes the call together with its
                    // children.
                    jsonRpc.Send(new JsonRpcRequest("RevokeCall", "c1", JsonRpcClient.UniqueRequestId));
                    Wait.Until(() => mine("Obrotro_HDXRTConnector_Call").Length == 0 && mine("Obrotro_HDXConnector_TraceRoute_Video").Length == 0);

                    using (var pipe = RunningService.Connect())
                    {
                        // The request has no id, and its params lack the Device_Name that the last
                        // test's publish carries; the service still answers with InvalidParams and
                        // a null id.
                        var reply = RunningService.Call(pipe, "{\"jsonrpc\":\"2.0\",\"method\":\"PublishDevice\",\"params\":{\"Device_Type\":\"t\",\"Device_UniqueId\":\"u\"}}");
                        Assert.Equal(JsonRpcError.InvalidParams, (int)reply["error"]["code"]);
                        Assert.Null(reply["id"]);
                    }

                    jsonRpc.Send(new JsonRpcRequest("PublishCall", WmiCall(id, "c2", "Send", 1, 1, 1), JsonRpcClient.UniqueRequestId));
                    Wait.Until(() => mine("Obrotro_HDXRTConnector_Call").Length == 1);
                    // Closing the JSON-RPC connection revokes all it published, including the
                    // still open call c2, the devices and the connector.
                    jsonRpc.Disconnect();
                    Wait.Until(() => new[] { "Obrotro_HDXRTConnector", "Obrotro_HDXRTConnector_Device", "Obrotro_HDXRTConnector_Call",
                        "Obrotro_HDXConnector_TraceRoute_Audio", "Obrotro_HDXConnector_TraceRoute_Video", "Obrotro_HDXRTConnector_Simulcast_Stream" }
                        .All(c => mine(c).Length == 0));
                }
                finally
                {
                    wmi.Dispose();
                    jsonRpc.Dispose();
                    // Restores the original devices so later tests see the engine's own list.
                    Library.Engine.Notify("IEndpointEvents_OnDeviceAvailabilityChanged", devices.ToString(Formatting.None));
                }
            }
        }

        [Fact]
        public void CeipMetricsAreKeptUntilTheUserOptsOut()
        {
            var controls = MediaEngineLibrary.Instance.Endpoint.MediaControls;
            Library.Connect();
            string pipeName = "ceip-test-" + Guid.NewGuid();
            var server = new JsonRpcServer(pipeName);
            var ceip = new CeipServer(server);
            // A background thread, so the server loop cannot keep the test process alive.
            new Thread(server.Start) { IsBackground = true }.Start();
            var jsonRpc = new JsonRpcClient(pipeName);
            var results = new ConcurrentQueue<bool>();
            // Each response's boolean result is queued in arrival order for the check after the
            // opt-out.
            jsonRpc.OnResponse += (sender, response, request) => results.Enqueue(response.getResult<bool>());
            try
            {
                var client = new CeipClient(jsonRpc);
                var mic = Library.OnDispatcher(() => controls.AvailableAudioInputDevices[0]);
                var speaker = Library.OnDispatcher(() => controls.AvailableAudioOutputDevices[0]);
                client.UpdateDeviceMetrics(mic, true);
                client.UpdateDeviceMetrics(speaker, false);
                Wait.Until(() => ceip.Metrics.Length == 2);
                Assert.Equal(new[] { mic.Name, speaker.Name }, ceip.Metrics.Select(m => m.Device_Name));
                Assert.Equal(new[] { true, false }, ceip.Metrics.Select(m => m.Capture));
                // The second metric belongs to the speaker, sent with capture false, and its AEC
                // is DISBALED.
                Assert.Equal(AecType.DISBALED, ceip.Metrics[1].Aec);

                jsonRpc.Send(new JsonRpcRequest(CeipSettings.MethodOptOutCeipMetrics, null, JsonRpcClient.UniqueRequestId));
                client.UpdateDeviceMetrics(mic, true);
                // Four responses: the two updates, the opt-out, then the update after it answers
                // false and the kept metrics are gone.
                Wait.Until(() => results.Count == 4);
                Assert.Equal(new[] { true, true, true, false }, results);
                Assert.Empty(ceip.Metrics);
            }
            finally
            {
                jsonRpc.Dispose();
                server.Stop();
            }
        }

        [Fact]
        public void ErrorsAnswerWithTheirCodeAndTheConnectionGoesOn()
        {
            using (new RunningService())
            using (var pipe = RunningService.Connect())
            {
                // The JSON is cut off, so it cannot be parsed, and the reply carries a null id.
                var reply = RunningService.Call(pipe, "{\"jsonrpc\":\"2.0\",\"method\":");
                Assert.Equal(JsonRpcError.ParseError, (int)reply["error"]["code"]);
                Assert.Null(reply["id"]);
                // A version other than "2.0" is an InvalidRequest even when the method exists.
                reply = RunningService.Call(pipe, "{\"jsonrpc\":\"1.0\",\"method\":\"RevokeConnector\",\"id\":1}");
                Assert.Equal(JsonRpcError.InvalidRequest, (int)reply["error"]["code"]);
                reply = RunningService.Call(pipe, "{\"jsonrpc\":\"2.0\",\"method\":\"Nope\",\"id\":\"a\"}");
                Assert.Equal(JsonRpcError.MethodNotFound, (int)reply["error"]["code"]);
                // The string id is echoed back unchanged.
                Assert.Equal("a", (string)reply["id"]);
                // A call given as a string makes the handler throw.
                reply = RunningService.Call(pipe, "{\"jsonrpc\":\"2.0\",\"method\":\"PublishCall\",\"params\":\"c1\",\"id\":3}");
                Assert.Equal(JsonRpcError.InternalError, (int)reply["error"]["code"]);
                Assert.Equal(3, (int)reply["id"]);
                // After four errors the same connection still answers a normal call.
                Assert.False((bool)RunningService.Call(pipe, "{\"jsonrpc\":\"2.0\",\"method\":\"RevokeConnector\",\"id\":4}")["result"]);
            }
        }

        [Fact]
        public void ADisconnectRevokesOnlyWhatThatConnectionPublished()
        {
            using (var service = new RunningService())
            using (var b = RunningService.Connect())
            {
                // NAME is replaced per connection, so each publishes a device named after itself.
                string publish = "{\"jsonrpc\":\"2.0\",\"method\":\"PublishDevice\",\"params\":{\"Device_Type\":\"DVDT_AudioCapture\",\"Device_UniqueId\":\"NAME\",\"Device_Name\":\"NAME\"},\"id\":1}";
                // Outside the using block so it can be closed by hand while b stays open.
                var a = RunningService.Connect();
                Assert.True((bool)RunningService.Call(a, publish.Replace("NAME", "a"))["result"]);
                Assert.True((bool)RunningService.Call(b, publish.Replace("NAME", "b"))["result"]);
                // b cannot revoke a's device: the answer is false, and the wait below still finds
                // both names.
                Assert.False((bool)RunningService.Call(b, "{\"jsonrpc\":\"2.0\",\"method\":\"RevokeDevice\",\"params\":{\"Item1\":\"DVDT_AudioCapture\",\"Item2\":\"a\"},\"id\":2}")["result"]);
                // Only devices a and b are compared, so any other instances in the repository do
                // not matter.
                Func<string[]> names = () => service.Instances("Obrotro_HDXRTConnector_Device").Select(d => (string)d["Device_Name"]).Where(n => n == "a" || n == "b").OrderBy(n => n).ToArray();
                Wait.Until(() => names().SequenceEqual(new[] { "a", "b" }));
                // Closing a revokes only the device that a published.
                a.Dispose();
                Wait.Until(() => names().SequenceEqual(new[] { "b" }));
            }
        }
    }
}
