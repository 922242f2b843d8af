/*
 * Keeps one TCP connection to the Media Engine on a background thread, and uses the fallback
 * address once ConnectToFallback has been called. Run connects, sends the version request and
 * reads until the socket closes; ConnectionLost then fails what is pending, and the loop tries
 * again. Requests are numbered by CSeq and kept in one pending table under a single lock. A timer
 * sweeps that table for deadlines while another sends keep-alives. Connect must come first, and
 * SendRequest refuses requests until the version reply marks the client connected.
 */
namespace MediaEngine.RMEP
{
    #region Namespace Inclusions

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Net.Sockets;
    using System.Threading;
    using Logging;
    using Microsoft.Win32;
    using Model;
    using Utils;

    #endregion

    /// <summary>
    /// The library's connection to the Media Engine (Server). Connects over TCP to the address in
    /// the registry, negotiates the RMEP version, matches replies and faults to requests by CSeq,
    /// handles the terminal's system notifications and routes all others to the model. Replies,
    /// notifications and status events run on <see cref="CallDispatcher.Default"/>, in the order
    /// in which they arrived. A lost connection is retried until <see cref="Disconnect"/>.
    /// </summary>
    public class RmepClient
    {
        #region Nested types

        /// <summary>
        /// Facts about this side of the connection: the OS and the host application.
        /// </summary>
        public class RTCInfo
        {
            public string OSName;
            public string OSServicePack;
            public int OSBitness;
            public int AppProcessId;
            public string AppName;
            public string AppVersion;
            public int AppBitness;
        }

        /// <summary>
        /// Facts about the Media Engine's side, as far as the engine has told them.
        /// </summary>
        public class RTMEInfo
        {
            /// <summary>
            /// OnVersionReply fills this from the engine's MediaEngineVersion.
            /// </summary>
            public string RTMEVersion;
            public string OSName;
            public string OSVersion;
            public int OSBitness;
            public string ComputerName;
            public string DisplayDevice;
            public int MBPS;
            public string GPUVendor;
            public bool GPUEncoding;
            public bool GPUDecoding;
        }

        /// <summary>
        /// One request awaiting its answer, keyed by CSeq in pending. It is removed on reply,
        /// fault, timeout, send failure or connection loss, always under sync, so at most one of
        /// its handlers runs.
        /// </summary>
        private class PendingRequest
        {
            public RmepReplyHandler onReply;
            public RmepErrorHandler onError;
            /// <summary>
            /// UTC time after which ExpireRequests fails the request with TIMEOUT. The sweep runs
            /// each second, so a request can outlive its deadline by up to about a second.
            /// </summary>
            public DateTime deadline;
        }

        public delegate void ClientStatusChangedHandler(RmepClient client, ClientStatus status);
        public delegate void UserNameChangedHandler(RmepClient client, string userName);
        public delegate void RTMEInfoChangedHandler(RmepClient client, RTMEInfo rtmeInfo);
        public delegate void TerminalLocalSFBCreatedHandler();

        #endregion

        #region Settings

        /// <summary>
        /// Registry value names under the connector's root key; ReadAddress looks each one up in
        /// the current user hive first, then in local machine.
        /// </summary>
        private const string AddressValueName = "MediaEngineAddress";
        private const string FallbackAddressValueName = "FallbackMediaEngineAddress";
        /// <summary>
        /// Used when the registry has no non-empty value. The format is host:port, split at the
        /// last colon by TryConnect.
        /// </summary>
        private const string DefaultAddress = "localhost:9876";
        private const string DefaultFallbackAddress = "localhost:9877";

        /// <summary>
        /// Applies when SendRequest gets a null timeout; keep-alives pass KeepAliveInterval
        /// instead.
        /// </summary>
        private static readonly TimeSpan DefaultRequestTimeout = TimeSpan.FromSeconds(30);
        private static readonly TimeSpan KeepAliveInterval = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Wait between failed connection attempts; wakeUp cuts it short.
        /// </summary>
        private static readonly TimeSpan ReconnectInterval = TimeSpan.FromSeconds(2);

        #endregion

        #region Fields

        private static Logger logger = new Logger(typeof(RmepClient));
        /// <summary>
        /// Receives the engine's own log lines from LogMessage and CompressedMessage notifications.
        /// </summary>
        private static Logger engineLogger = new Logger(typeof(RmepClient), "Engine");

        /// <summary>
        /// Guards pending, nextCSeq, the socket fields, stopping, connected, useFallback,
        /// quoteJsonNames, Status and BlockCalls; handlers are dispatched after it is released.
        /// </summary>
        private readonly object sync = new object();
        private readonly Dictionary<int, PendingRequest> pending = new Dictionary<int, PendingRequest>();
        private readonly string address;
        private readonly string fallbackAddress;
        /// <summary>
        /// Each request takes the next value under sync; it is not reset when the client
        /// reconnects.
        /// </summary>
        private int nextCSeq;
        private bool useFallback;
        /// <summary>
        /// Starts true so that the first Connect can start the client. Disconnect sets it again,
        /// which makes Run leave its loop.
        /// </summary>
        private bool stopping = true;
        /// <summary>
        /// Set only after a successful version reply. SendRequest and keep-alives do nothing useful
        /// while it is false, and ConnectionLost uses its old value to decide whether the model
        /// hears of the loss.
        /// </summary>
        private bool connected;
        /// <summary>
        /// Passed to RmepRequest when it writes JSON names. Reset to true for each new connection,
        /// then taken from the terminal's connection status notification.
        /// </summary>
        private bool quoteJsonNames = true;
        private TcpClient tcpClient;
        private NetworkStream stream;
        private Thread connectionThread;
        private Timer keepAliveTimer;
        private Timer timeoutTimer;
        /// <summary>
        /// Signalled by Disconnect and ConnectToFallback to end Run's reconnect wait at once.
        /// </summary>
        private readonly AutoResetEvent wakeUp = new AutoResetEvent(false);

        public RTCInfo rtcInfo;
        public RTMEInfo rtmeInfo;
        /// <summary>Set by the connector platform; null while no CEIP client is created.</summary>
        public CEIP.CeipClient ceipClient;

        #endregion

        #region Construction

        /// <summary>
        /// Both addresses are read once here, so registry changes apply only to a new client. The
        /// client starts Disconnected, in remote mode, with the assembly version as ClientVersion.
        /// </summary>
        public RmepClient()
        {
            address = ReadAddress(AddressValueName, DefaultAddress);
            fallbackAddress = ReadAddress(FallbackAddressValueName, DefaultFallbackAddress);
            Status = ClientStatus.Disconnected;
            RemoteMode = true;
            ClientVersion = typeof(RmepClient).Assembly.GetName().Version;
            UserName = Environment.UserName;
            rtmeInfo = new RTMEInfo();
            Process process = Process.GetCurrentProcess();
            // Example: a 32-bit process on a 64-bit OS gets OSBitness 64 and AppBitness 32.
            rtcInfo = new RTCInfo
            {
                OSName = Environment.OSVersion.Platform.ToString(),
                OSServicePack = Environment.OSVersion.ServicePack,
                OSBitness = Environment.Is64BitOperatingSystem ? 64 : 32,
                AppProcessId = process.Id,
                AppName = process.ProcessName,
                AppVersion = ClientVersion.ToString(),
                AppBitness = Environment.Is64BitProcess ? 64 : 32
            };
        }

        /// <summary>
        /// Reads a "host:port" string value of the connector's key, current user first.
        /// </summary>
        private static string ReadAddress(string name, string defaultValue)
        {
            // The current user wins: a non-empty string there is returned without looking at local
            // machine. A missing key, a non-string or empty value, or a read error moves on to the
            // next hive.
            foreach (RegistryHive hive in new[] { RegistryHive.CurrentUser, RegistryHive.LocalMachine })
            {
                try
                {
                    using (RegistryKey key = RegistrySettings.OpenKey(hive, RegistrySettings.ConnectorRootPath))
                    {
                        string value = key == null ? null : key.GetValue(name) as string;
                        if (!string.IsNullOrEmpty(value))
                            return value;
                    }
                }
                catch (Exception e)
                {
                    logger.Error("Cannot read " + name, e);
                }
            }
            // Reached when neither hive holds a usable value.
            return defaultValue;
        }

        #endregion

        #region Properties and events

        public ClientStatus Status { get; private set; }

        /// <summary>
        /// True while connected to the remote engine, false on the local fallback engine.
        /// </summary>
        public bool RemoteMode { get; private set; }

        /// <summary>
        /// RMEP version agreed with the engine; null until the version exchange succeeds.
        /// </summary>
        public Version RemoteVersion { get; private set; }

        public Version ClientVersion { get; private set; }

        public string UserName { get; private set; }

        /// <summary>
        /// Changed only through updateBlockCalls, which announces each change as a status event.
        /// </summary>
        public bool BlockCalls { get; private set; }

        /// <summary>
        /// The terminal's seamless mode flag from its connection status.
        /// </summary>
        public bool SeamlessMode { get; private set; }

        public event ClientStatusChangedHandler OnClientStatusChanged;
        public event UserNameChangedHandler OnUserNameChanged;
        public event RTMEInfoChangedHandler OnRTMEInfoChanged;
        public event TerminalLocalSFBCreatedHandler OnTerminalLocalSFBCreated;

        /// <summary>
        /// Compares the engine's version with this library's: major and minor when strict,
        /// otherwise the major version only. False while no version is known.
        /// </summary>
        public bool IsVersionMismatch(bool strict)
        {
            // Taken into a local so that ConnectionLost resetting it to null cannot slip in
            // between the check and the use.
            Version remote = RemoteVersion;
            if (remote == null)
                return false;
            // Example: a 2.1 client against a 2.3 engine is a mismatch only when strict; against a
            // 3.0 engine it is a mismatch either way.
            return remote.Major != ClientVersion.Major || (strict && remote.Minor != ClientVersion.Minor);
        }

        /// <summary>
        /// True when the engine speaks RMEP 2.1 or later.
        /// </summary>
        public bool IsRemoteVersionThunderballOrLater()
        {
            Version remote = RemoteVersion;
            // Example: engines reporting 2.1 or 3.0 pass, while 2.0 does not.
            return remote != null && remote >= new Version(2, 1);
        }

        #endregion

        #region Connection management

        /// <summary>
        /// Starts connecting; the connection is kept up until Disconnect.
        /// </summary>
        public void Connect()
        {
            // Only the first call after construction or after Disconnect does anything, since
            // stopping doubles as the not-started flag.
            lock (sync)
            {
                if (!stopping)
                    return;
                stopping = false;
                connectionThread = new Thread(Run) { Name = "RmepClient", IsBackground = true };
            }
            SetStatus(ClientStatus.Connecting);
            // Both timers call back on thread-pool threads. The timeout sweep runs every second
            // and keep-alives every KeepAliveInterval.
            timeoutTimer = new Timer(state => ExpireRequests(), null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            keepAliveTimer = new Timer(state => SendKeepAlive(), null, KeepAliveInterval, KeepAliveInterval);
            connectionThread.Start();
        }

        /// <summary>
        /// Closes the connection and stops reconnecting.
        /// </summary>
        public void Disconnect()
        {
            Thread thread;
            lock (sync)
            {
                if (stopping)
                    return;
                // Set under the lock before the socket closes, so the failing read ends
                // ReceiveLoop and Run sees stopping on its next check.
                stopping = true;
                thread = connectionThread;
                CloseConnection();
            }
            // Wakes Run if it is waiting between attempts, so that Join does not sit out
            // ReconnectInterval.
            wakeUp.Set();
            // Waits until Run has finished, including posting its final Disconnected status,
            // before the timers go.
            thread.Join();
            keepAliveTimer.Dispose();
            timeoutTimer.Dispose();
        }

        /// <summary>
        /// Drops the connection to the remote engine and connects to the local fallback engine.
        /// </summary>
        public void ConnectToFallback()
        {
            logger.MethodEnter();
            lock (sync)
            {
                // Nothing shown clears this flag, so every later reconnect also goes to the
                // fallback address.
                useFallback = true;
                // Closing the socket ends ReceiveLoop; Run then reconnects and reads useFallback
                // for its target.
                CloseConnection();
            }
            wakeUp.Set();
        }

        /// <summary>
        /// Blocks or unblocks new calls and tells the status listeners. Safe from any thread,
        /// finalizers included; never throws.
        /// </summary>
        public void updateBlockCalls(bool block)
        {
            try
            {
                lock (sync)
                {
                    // No event is raised when the value does not change.
                    if (BlockCalls == block)
                        return;
                    BlockCalls = block;
                }
                // The block change reaches listeners as an ordinary status event carrying the
                // current Status; they read BlockCalls from the client.
                ClientStatus status = Status;
                Dispatch(() => OnClientStatusChanged?.Invoke(this, status));
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        /// <summary>
        /// Body of the connection thread. Each pass reads the target under the lock and tries it.
        /// On success it runs the version exchange and blocks in ReceiveLoop until the socket
        /// closes, then posts Reconnecting and tries again at once. A failed attempt posts
        /// Disconnected and waits ReconnectInterval.
        /// </summary>
        private void Run()
        {
            while (true)
            {
                string target;
                lock (sync)
                {
                    if (stopping)
                        break;
                    target = useFallback ? fallbackAddress : address;
                }
                TcpClient client = TryConnect(target);
                if (client != null)
                {
                    lock (sync)
                    {
                        // Disconnect may have run during the blocking connect, so the new socket
                        // is closed instead of published.
                        if (stopping)
                        {
                            client.Close();
                            break;
                        }
                        tcpClient = client;
                        stream = client.GetStream();
                        // RemoteMode follows the address actually used for this connection.
                        RemoteMode = !useFallback;
                        quoteJsonNames = true;
                    }
                    SetStatus(ClientStatus.Connecting);
                    // The version request goes out first through the internal path, because
                    // SendRequest refuses everything until its reply sets connected. It uses the
                    // default 30-second timeout.
                    SendRequestInternal(VersionRequest.ForCurrentVersion(), OnVersionReply, OnVersionError, null);
                    // Reads from the local client's stream, so CloseConnection nulling the field
                    // still ends this loop by closing the socket.
                    ReceiveLoop(client.GetStream());
                    ConnectionLost();
                    if (!stopping)
                        SetStatus(ClientStatus.Reconnecting);
                    continue;
                }
                SetStatus(ClientStatus.Disconnected);
                wakeUp.WaitOne(ReconnectInterval);
            }
            // Reached only once stopping is seen.
            SetStatus(ClientStatus.Disconnected);
        }

        private static TcpClient TryConnect(string target)
        {
            // Example: localhost:9876 gives host localhost and port 9876. With no colon or a bad
            // port, the Substring or int.Parse call throws inside the try, and the attempt counts
            // as failed.
            int colon = target.LastIndexOf(':');
            try
            {
                // The TcpClient constructor connects before returning, so this blocks the
                // connection thread until the connect succeeds or fails.
                return new TcpClient(target.Substring(0, colon), int.Parse(target.Substring(colon + 1)));
            }
            catch (Exception e)
            {
                logger.Debug("Cannot connect to " + target + ": " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Every caller holds sync. The pending table is left alone so that ConnectionLost can fail
        /// its entries.
        /// </summary>
        private void CloseConnection()
        {
            if (tcpClient != null)
            {
                tcpClient.Close();
                tcpClient = null;
                stream = null;
            }
        }

        /// <summary>
        /// Fails every pending request with DISCONNECT, then runs the model's disconnected
        /// handlers.
        /// </summary>
        private void ConnectionLost()
        {
            List<PendingRequest> failed;
            bool wasConnected;
            lock (sync)
            {
                CloseConnection();
                // Copied and cleared under the lock, so a reply racing the close cannot also run a
                // handler.
                failed = pending.Values.ToList();
                pending.Clear();
                // Only a connection that finished the version exchange reports HandleDisconnected,
                // pairing it with HandleConnected in OnVersionReply.
                wasConnected = connected;
                connected = false;
            }
            Dispatch(() =>
            {
                foreach (PendingRequest request in failed)
                    request.onError?.Invoke(this, RmepError.DISCONNECT, null);
                if (wasConnected)
                    RmepObject.HandleDisconnected(this);
                // Cleared on the dispatcher after the handlers, so they still see the old version.
                RemoteVersion = null;
            });
        }

        private void SetStatus(ClientStatus status)
        {
            lock (sync)
            {
                // Repeated statuses are dropped: several failed attempts in a row post
                // Disconnected only once.
                if (Status == status)
                    return;
                Status = status;
            }
            logger.Debug("Status: " + status);
            Dispatch(() => OnClientStatusChanged?.Invoke(this, status));
        }

        private void Dispatch(Action action)
        {
            CallDispatcher.Default.AsyncInvoke(action);
        }

        #endregion

        #region Version exchange and keep-alive

        /// <summary>
        /// Runs on the dispatcher. A payload of any other type is treated as FAULT, which closes
        /// the socket so Run tries again.
        /// </summary>
        private void OnVersionReply(RmepClient client, object reply)
        {
            VersionReply version = reply as VersionReply;
            if (version == null)
            {
                OnVersionError(client, RmepError.FAULT, reply);
                return;
            }
            // Only major and minor are kept: a 2.1 reply gives RemoteVersion 2.1.
            RemoteVersion = new Version(version.major, version.minor);
            rtmeInfo.RTMEVersion = version.MediaEngineVersion;
            OnRTMEInfoChanged?.Invoke(this, rtmeInfo);
            // Sent through the internal path before connected is set, with no handlers, so its
            // reply or error is dropped.
            SendRequestInternal(TerminalServerConfig.ForCurrentRegistry(), null, null, null);
            lock (sync)
            {
                // Set only now, so requests through SendRequest follow the version and config
                // requests on the wire.
                connected = true;
            }
            // The model hears of the connection before listeners see Connected.
            RmepObject.HandleConnected(this);
            SetStatus(ClientStatus.Connected);
        }

        /// <summary>
        /// Closing the socket ends ReceiveLoop, so Run goes through ConnectionLost and tries again.
        /// </summary>
        private void OnVersionError(RmepClient client, RmepError error, object errorInfo)
        {
            logger.Error("Version negotiation failed: " + error);
            lock (sync)
            {
                CloseConnection();
            }
        }

        private void SendKeepAlive()
        {
            // No keep-alives are sent before the version exchange completes.
            if (!connected)
                return;
            // The timeout equals the interval, so an engine silent for one interval gets its
            // socket closed and Run reconnects. Other errors, such as DISCONNECT, are ignored.
            SendRequestInternal(new KeepAlive(), null, (client, error, info) =>
            {
                if (error == RmepError.TIMEOUT)
                {
                    logger.Error("The engine does not answer: reconnecting");
                    lock (sync)
                    {
                        CloseConnection();
                    }
                }
            }, KeepAliveInterval);
        }

        /// <summary>
        /// Runs each second on a timer thread. Expired entries are removed under the lock, so a
        /// late reply finds no entry and is only logged.
        /// </summary>
        private void ExpireRequests()
        {
            List<PendingRequest> expired = new List<PendingRequest>();
            lock (sync)
            {
                DateTime now = DateTime.UtcNow;
                // ToList copies the matches so the dictionary can be changed inside the loop.
                foreach (var entry in pending.Where(p => p.Value.deadline <= now).ToList())
                {
                    pending.Remove(entry.Key);
                    expired.Add(entry.Value);
                }
            }
            foreach (PendingRequest request in expired)
                Dispatch(() => request.onError?.Invoke(this, RmepError.TIMEOUT, null));
        }

        #endregion

        #region Sending and receiving

        /// <summary>
        /// Sends a request to the engine; the reply or the error reaches one of the handlers on the
        /// library's dispatcher. A null timeout means the client's default.
        /// </summary>
        public void SendRequest(object request, RmepReplyHandler onReply, RmepErrorHandler onError, TimeSpan? timeout)
        {
            // Before the version exchange succeeds, or after a loss, the request fails at once
            // with DISCONNECT and takes no CSeq.
            if (!connected)
            {
                Dispatch(() => onError?.Invoke(this, RmepError.DISCONNECT, null));
                return;
            }
            SendRequestInternal(request, onReply, onError, timeout);
        }

        private void SendRequestInternal(object request, RmepReplyHandler onReply, RmepErrorHandler onError, TimeSpan? timeout)
        {
            bool sent = false;
            lock (sync)
            {
                if (stream != null)
                {
                    int cseq = nextCSeq++;
                    byte[][] chunks = new RmepRequest(cseq, request).ToWireFormat(quoteJsonNames);
                    // Registered before writing so that a reply cannot arrive before its entry
                    // exists.
                    pending[cseq] = new PendingRequest
                    {
                        onReply = onReply,
                        onError = onError,
                        deadline = DateTime.UtcNow + (timeout ?? DefaultRequestTimeout)
                    };
                    try
                    {
                        // Writing under the lock keeps the chunks of concurrent requests from
                        // interleaving on the stream.
                        foreach (byte[] chunk in chunks)
                            stream.Write(chunk, 0, chunk.Length);
                        sent = true;
                    }
                    catch (Exception e)
                    {
                        logger.Error("Cannot send " + request.GetType().Name, e);
                        pending.Remove(cseq);
                        // A write error closes the socket; ReceiveLoop then ends and Run
                        // reconnects.
                        CloseConnection();
                    }
                }
            }
            // Also taken when there is no stream, such as between connections.
            if (!sent)
                Dispatch(() => onError?.Invoke(this, RmepError.DISCONNECT, null));
        }

        private void ReceiveLoop(NetworkStream input)
        {
            List<byte[]> incoming = new List<byte[]>();
            // Each read is copied into its own chunk, and the list holds the bytes of incomplete
            // messages across reads.
            byte[] buffer = new byte[65536];
            while (true)
            {
                int read;
                try
                {
                    read = input.Read(buffer, 0, buffer.Length);
                }
                catch (Exception e)
                {
                    logger.Debug("Connection closed: " + e.Message);
                    return;
                }
                // Zero bytes means the engine closed the connection.
                if (read <= 0)
                    return;
                byte[] chunk = new byte[read];
                Buffer.BlockCopy(buffer, 0, chunk, 0, read);
                incoming.Add(chunk);
                ParseAll(incoming);
            }
        }

        /// <summary>
        /// Handles every complete message in the buffer; a dropped malformed header shrinks the
        /// buffer without a message, so parsing goes on while the buffer shrinks.
        /// </summary>
        private void ParseAll(List<byte[]> incoming)
        {
            while (true)
            {
                // Example: 120 bytes holding half a message stay at 120 bytes after parsing, so
                // the loop returns and waits for more data.
                int before = incoming.Sum(b => b.Length);
                RmepMessageType type;
                int cseq;
                object payload;
                if (RmepMessage.ParseIncomingData(incoming, out type, out cseq, out payload))
                    HandleMessage(type, cseq, payload);
                else if (incoming.Sum(b => b.Length) >= before)
                    return;
            }
        }

        private void HandleMessage(RmepMessageType type, int cseq, object payload)
        {
            if (type == RmepMessageType.REPLY || type == RmepMessageType.FAULT)
            {
                PendingRequest request;
                lock (sync)
                {
                    // No entry means the request has already timed out or was failed by a
                    // connection loss, so the late answer is logged and dropped.
                    if (!pending.TryGetValue(cseq, out request))
                    {
                        logger.Error("No request waits for the " + type + " with CSeq " + cseq);
                        return;
                    }
                    // Removing the entry under the lock ensures one handler per request even if
                    // the timeout sweep runs at the same moment.
                    pending.Remove(cseq);
                }
                if (type == RmepMessageType.REPLY)
                    Dispatch(() => request.onReply?.Invoke(this, payload));
                else
                    Dispatch(() => request.onError?.Invoke(this, RmepError.FAULT, payload));
            }
            else if (type == RmepMessageType.NOTIFY)
            {
                // Notifications go through the same dispatcher as replies, keeping their order
                // relative to them.
                Dispatch(() => HandleNotification(payload));
            }
            else
            {
                logger.Error("Unexpected " + type + " from the engine");
            }
        }

        /// <summary>
        /// The terminal's own notifications are handled here; all others go to the model.
        /// </summary>
        private void HandleNotification(object payload)
        {
            if (payload is TerminalConnectionStatus)
            {
                TerminalConnectionStatus status = (TerminalConnectionStatus)payload;
                logger.Debug("Terminal connection status: " + status.connectionStatus);
                SeamlessMode = status.seamlessMode;
                lock (sync)
                {
                    // Applies to requests written from now on.
                    quoteJsonNames = status.quoteJsonNames;
                }
            }
            else if (payload is TerminalLocalSFBProcessCreated)
            {
                OnTerminalLocalSFBCreated?.Invoke();
            }
            else if (payload is TerminalLocalSFBProcessDeleted)
            {
                logger.Debug("Local SFB process ended on the terminal");
            }
            else if (payload is TerminalInitializationFailure)
            {
                logger.Error("The terminal failed to initialize");
            }
            else if (payload is LogMessage)
            {
                // A null message is logged as an empty line.
                engineLogger.LogRaw(((LogMessage)payload).message ?? "");
            }
            else if (payload is CompressedMessage)
            {
                engineLogger.LogRaw(((CompressedMessage)payload).message ?? "");
            }
            else if (payload is CompressionReset)
            {
                logger.Debug("Terminal log compression reset");
            }
            else
            {
                // Anything that is not a terminal payload goes to the model objects.
                RmepObject.RouteNotification(payload);
            }
        }

        #endregion
    }
}
