/*
 * Sends JSON-RPC 2.0 requests over a local named pipe and reads the replies on a background
 * thread, which pairs each reply with its pending request by id and raises OnResponse. Connect,
 * Send, Disconnect and both recovery handlers queue their work on one CallDispatcher, so the pipe,
 * the reader thread and the pending-request table are set up and torn down in one serialized
 * order. The reader thread only reads the pipe and removes answered entries from the table. When
 * the server closes the pipe or a read fails, the client disconnects and arms a 15-second timer
 * that raises OnReconnect. The class never calls Connect again itself, so the OnReconnect handler
 * must do that.
 */
namespace MediaEngine.JsonRpc
{
    using System;
    using System.Collections.Concurrent;
    using System.IO.Pipes;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows.Threading;
    using MediaEngine.Logging;
    using MediaEngine.Utils;
    using Newtonsoft.Json;

    public class JsonRpcClient
    {
        #region Public methods

        /// <summary>
        /// Raised on the reader thread for each reply whose id matches a pending request and which
        /// carries no error; error replies are only logged.
        /// </summary>
        public event ResponseEventHandler OnResponse;
        /// <summary>
        /// Raised once the reconnect timer fires, 15 seconds after a failed connect or a lost
        /// connection; nothing is reconnected unless the handler calls Connect.
        /// </summary>
        public event ReconnectEventHandler OnReconnect;

        /// <summary>
        /// Post-increment on a static counter shared by every client: the first call returns 0, the
        /// next 1, and so on.
        /// </summary>
        public static int UniqueRequestId
        {
            get { return uniqueRequestId++; }
        }

        public JsonRpcClient(string pipeName)
        {
            this.pipeName = pipeName;

            dispatcher = new CallDispatcher("JsonRpcClient", false);
        }

        /// <summary>
        /// Stops the timer first so a pending tick cannot raise OnReconnect after teardown; the
        /// disconnect itself still runs later on the dispatcher.
        /// </summary>
        public void Dispose()
        {
            if (reconnectTimer != null)
            {
                reconnectTimer.Stop();
                reconnectTimer = null;
            }

            Disconnect();
        }

        /// <summary>
        /// Returns at once; the connect runs on the dispatcher. Each step is skipped if already
        /// done, so calling Connect again after a partial failure reuses the existing pipe object
        /// and reader thread.
        /// </summary>
        public void Connect()
        {
            logger.MethodEnter();
            dispatcher.AsyncInvoke(() =>
            {
                try
                {
                    if (pipe == null)
                    {
                        pipe = new NamedPipeClientStream(
                             ".",
                             pipeName,
                             PipeDirection.InOut,
                             PipeOptions.Asynchronous); // Needed for Connect()'s timeout to work.
                    }

                    // Connect blocks the dispatcher for up to ConnectionTimeout (3000 ms) and
                    // throws on refusal or timeout, which ends up in the catch below.
                    if (!pipe.IsConnected)
                    {
                        // Connect() may fail in active Windows session with exception and in passive
                        // Windows session (user logged off) Connect() wont fail but will eventually
                        // timeout.
                        pipe.Connect(ConnectionTimeout);

                        // Set read mode to ReadMessage because otherwise partial json will be received
                        // in the server, causing parsing errors. Data read to this stream JsonRpcRequest.java
                        // read methods is not related to a C# Pipestream built on top of it. Added this later
                        // to fix existing bug but does not fully fix MDW-7054 and MDW-7055.
                        // Unix pipes have byte mode only; JsonRpcPipeFraming delimits the messages.
                        if (!JsonRpcPipeFraming.IsUnix)
                            pipe.ReadMode = PipeTransmissionMode.Message;
                    }

                    // A new table for each new connection (Disconnect clears it), so responses to
                    // requests from an earlier connection are rejected as unexpected.
                    if (pendingRequests == null)
                        pendingRequests = new ConcurrentDictionary<string, JsonRpcRequest>();

                    // One reader thread per connection, marked background so it does not keep the
                    // process alive; Disconnect joins and clears it so the next Connect starts a
                    // fresh one.
                    if (receiveThread == null)
                    {
                        receiveThread = new Thread(Receive);
                        receiveThread.IsBackground = true;
                        receiveThread.Start();
                    }
                }
                catch (Exception e)
                {
                    // Any connect failure, including the timeout, arms the reconnect timer instead
                    // of reaching the caller.
                    logger.Debug("Unable connect to the server. Reason: "  + e.Message);
                    Reconnect();
                }
            });
        }

        /// <summary>
        /// Order matters: closing and disposing the pipe first makes the blocked Read in Receive
        /// return or throw, so the join below can finish; the thread is aborted only if it has not
        /// ended within 2 seconds.
        /// </summary>
        public void Disconnect()
        {
            logger.MethodEnter();
            dispatcher.AsyncInvoke(() =>
            {
                try
                {
                    if (pipe != null)
                    {
                        if (pipe.IsConnected)
                        {
                            pipe.Close();
                        }
                        pipe.Dispose();

                        pipe = null;
                    }

                    if (receiveThread != null)
                    {
                        if (!receiveThread.Join(2000))
                        {
                            receiveThread.Abort();
                        }
                        receiveThread = null;
                    }

                    if (pendingRequests != null)
                    {
                        pendingRequests.Clear();
                        pendingRequests = null;
                    }
                }
                catch (Exception e)
                {
                    logger.Error(e);
                }
            });
        }

        /// <summary>
        /// Read directly on the caller's thread, not through the dispatcher, so it reflects the
        /// state after the last dispatcher action that has completed.
        /// </summary>
        public bool IsConnected
        {
            get { return pipe != null && pipe.IsConnected; }
        }

        /// <summary>
        /// Fire-and-forget: the write happens later on the dispatcher, and a disconnected pipe or a
        /// failed write is only logged, never reported back.
        /// </summary>
        public void Send(JsonRpcRequest request)
        {
            dispatcher.AsyncInvoke(() =>
            {
                try
                {
                    if (pipe != null && pipe.IsConnected)
                    {
                        logger.Debug("JsonRpc --> " + request);

                        // Serialize validates first, so a request with a bad version, an empty
                        // method or an unsupported id type throws here and is neither written nor
                        // recorded as pending.
                        string serializedRequest = request.Serialize();
                        byte[] b = Encoding.UTF8.GetBytes(serializedRequest);
                        // On Unix the framing helper delimits the message; on Windows the pipe is
                        // in message mode, so one Write makes one message.
                        if (JsonRpcPipeFraming.IsUnix)
                            JsonRpcPipeFraming.Write(pipe, b);
                        else
                            pipe.Write(b, 0, b.Length);
                        // Only requests with an id expect a reply, so notifications (null id) are
                        // not tracked. The key is the id's string form, so an int 5 and a string
                        // "5" share one entry, and TryAdd keeps an existing entry if an id is
                        // reused.
                        if (request.Id != null)
                        {
                            pendingRequests.TryAdd(request.Id.ToString(), request);
                        }
                    }
                    else
                    {
                        logger.Debug("Pipe is not connected");
                    }
                }
                catch (Exception e)
                {
                    logger.Error(e);
                }
            });
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Runs on the reader thread. Each pass gathers one complete message into a fresh
        /// MemoryStream and handles it, and the loop repeats until the end of the stream or an I/O
        /// error.
        /// </summary>
        private void Receive(object data)
        {
            logger.MethodEnter();

            bool done = false;
            while (!done)
            {
                try
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // NOTE: Pipe.Read() is a blocking call, disposing the
                        // pipe will cause it to return -1 (done = true).
                        try
                        {
                            if (JsonRpcPipeFraming.IsUnix)
                                done = !JsonRpcPipeFraming.ReadTo(pipe, ms);
                            else do
                            {
                                // A message larger than the buffer arrives in several reads; for
                                // example, a 2500-byte reply is read as 1024, 1024 and 452 bytes,
                                // and IsMessageComplete turns true only after the last one.
                                byte[] buffer = new byte[1024];
                                // A count of 0 means the server closed the pipe; bytes gathered
                                // before that are still handled below, before the disconnect.
                                int count = pipe.Read(buffer, 0, buffer.Length);
                                if (count <= 0)
                                {
                                    done = true;
                                    break;
                                }
                                ms.Write(buffer, 0, count);
                            } while (!pipe.IsMessageComplete);
                        }
                        catch (Exception e)
                        {
                            logger.Error(e);
                            // Hands recovery to the dispatcher and leaves the loop, ending the
                            // thread so that Disconnect's join can succeed.
                            OnIOError();
                            break;
                        }

                        // An empty buffer, such as at the end of the stream with nothing gathered,
                        // is skipped instead of parsed.
                        if (ms.Length > 0)
                        {
                            try
                            {
                                JsonRpcResponse response = JsonRpcResponse.Deserialize(Encoding.UTF8.GetString(ms.ToArray()));
                                logger.Debug("JsonRpc <-- " + response);
                                // A null id cannot be matched to any request, so the reply is
                                // dropped after logging.
                                if (response.Id == null)
                                {
                                    logger.Error("Response Id is null, most probably indicating an error in the request");
                                }
                                else if (!pendingRequests.ContainsKey(response.Id.ToString()))
                                {
                                    // Covers ids that were never recorded or were already
                                    // answered, including ids sent before the last Disconnect
                                    // cleared the table.
                                    logger.Error("Unexpected response Id=" + response.Id + ", incoming response ignored");
                                }
                                else
                                {
                                    JsonRpcRequest request;
                                    // TryRemove lets each request be answered at most once, even
                                    // if the same id arrives twice.
                                    if (pendingRequests.TryRemove(response.Id.ToString(), out request))
                                    {
                                        // Error replies are consumed: the entry is removed, but
                                        // OnResponse is not raised.
                                        if (response.Error != null)
                                        {
                                            logger.Debug(string.Format("Method {0} failed. Error = {1} {2}", request.Method, response.Error.Code, response.Error.Message));
                                        }
                                        else if (OnResponse != null)
                                        {
                                            // The handler runs on this reader thread, so a slow
                                            // handler delays reading the next message.
                                            OnResponse(this, response, request);
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                logger.Error(e);
                            }
                        }

                        // Raised only after the final message has been handled, so that reply is
                        // not lost; the loop then ends because done is true.
                        if (done)
                        {
                            OnServerDisconnect();
                        }
                    }
                }
                catch (Exception e)
                {
                    // Keeps an unexpected failure in one pass from ending the reader thread; the
                    // error is logged and the loop moves on to the next message.
                    logger.Error(e);
                }
            }
        }

        /// <summary>
        /// Queued rather than run inline because Disconnect joins the reader thread, which is the
        /// caller here; queuing lets that thread exit first. If Disconnect has already cleared the
        /// pipe, nothing happens, so a deliberate disconnect that wakes the reader does not arm the
        /// timer.
        /// </summary>
        private void OnIOError()
        {
            dispatcher.AsyncInvoke(() =>
            {
                try
                {
                    if (pipe == null)
                    {
                        return;
                    }
                    Disconnect();
                    Reconnect();
                }
                catch (Exception e)
                {
                    logger.Error(e);
                }
            });
        }

        /// <summary>
        /// Same recovery as OnIOError, used when the server ends the stream without a read error.
        /// </summary>
        private void OnServerDisconnect()
        {
            dispatcher.AsyncInvoke(() =>
            {
                try
                {
                    if (pipe == null)
                    {
                        return;
                    }
                    Disconnect();
                    Reconnect();
                }
                catch (Exception e)
                {
                    logger.Error(e);
                }
            });
        }

        /// <summary>
        /// Arms the single reconnect timer, creating it on the first call and reusing it
        /// afterwards.
        /// </summary>
        private void Reconnect()
        {
            logger.Debug("Reconnecting to the server in: " + ReconnectTimeout);
            if (reconnectTimer == null)
            {
                reconnectTimer = CallDispatcher.Default.CreateTimer(ReconnectTimeout);
                reconnectTimer.Tick +=
                    (object sender, EventArgs e) =>
                    {
                        // One-shot: the timer stops on each tick, so OnReconnect fires once per
                        // arming.
                        reconnectTimer.Stop();
                        if (OnReconnect != null)
                        {
                            OnReconnect(this);
                        }
                    };
            }
            reconnectTimer.Start();
        }

        /// <summary>
        /// The one queue that runs all connection-state changes, so Connect, Send, Disconnect and
        /// the recovery handlers never overlap.
        /// </summary>
        private CallDispatcher dispatcher;

        private string pipeName;
        /// <summary>
        /// Bounds how long Connect can block the dispatcher.
        /// </summary>
        private const int ConnectionTimeout = 3000; // milliseconds

        /// <summary>
        /// Null whenever no connection is set up: Connect creates it and Disconnect disposes and
        /// clears it. The recovery handlers test it for null to tell a deliberate disconnect from a
        /// lost connection.
        /// </summary>
        private NamedPipeClientStream pipe;
        private Thread receiveThread;

        /// <summary>
        /// Requests awaiting a reply, keyed by the id's string form; it is concurrent because the
        /// dispatcher adds entries while the reader thread removes them.
        /// </summary>
        private ConcurrentDictionary<string, JsonRpcRequest> pendingRequests;

        private DispatcherTimer reconnectTimer;
        /// <summary>
        /// Delay between a failed connect or lost connection and the OnReconnect event.
        /// </summary>
        private static TimeSpan ReconnectTimeout = new TimeSpan(0, 0, 15);

        #endregion

        #region Private static members

        private static Logger logger = new Logger(typeof(JsonRpcClient));
        /// <summary>
        /// Starts at 0 and is only read and advanced through UniqueRequestId.
        /// </summary>
        private static int uniqueRequestId;

        #endregion
    }
}
