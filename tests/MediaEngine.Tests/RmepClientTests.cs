/*
 * Tests the RMEP client against two kinds of engine. The first test uses StandInEngine and checks
 * several things in turn: version negotiation, a reply handler, an error handler, the disconnect
 * notification, and the client reconnecting by itself when a new engine opens the same port.
 * Status changes are recorded in order along the way. The second test drives ScriptedEngine by
 * hand: it accepts the socket, reads each framed request to learn its CSeq, then writes replies
 * split across reads, answers out of order, or drops the socket with a request still open.
 * ConnectionProbe counts global connect and disconnect notifications and is removed from the
 * global registries at the end.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MediaEngine.Model.LicensingMethods;
using MediaEngine.Model.NetworkingMethods;
using MediaEngine.RMEP;
using Xunit;

namespace MediaEngine.Tests
{
    /// <summary>
    /// Counts the library's connected and disconnected sequences.
    /// </summary>
    class ConnectionProbe : RmepObject
    {
        /// <summary>
        /// Incremented by the two handlers below and polled by the first test through Wait.Until.
        /// </summary>
        public int Connected, Disconnected;

        [RmepOnConnectedHandler(notificationOrder = NotificationOrder.GLOBAL)]
        void OnConnected() { Connected++; }

        [RmepOnDisconnectedHandler(notificationOrder = NotificationOrder.GLOBAL)]
        void OnDisconnected() { Disconnected++; }

        /// <summary>
        /// The first test calls this once it has read its counts.
        /// </summary>
        public void Remove() { RemoveFromGlobalRegistries(); }
    }

    /// <summary>
    /// An engine played by the test itself, byte by byte, for the framing and error paths.
    /// </summary>
    sealed class ScriptedEngine : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free loopback port, which Port reads back once Start has
        /// bound the listener.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        Socket socket;

        public ScriptedEngine() { listener.Start(); }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary>
        /// Blocks until the client connects, so call it after client.Connect() and before any read
        /// or write, which all use this socket.
        /// </summary>
        public void Accept() { socket = listener.AcceptSocket(); }

        /// <summary>
        /// Reads the client's requests up to the next one with the given MsgId: its CSeq.
        /// </summary>
        public int ReadRequest(string msgId)
        {
            Tuple<string, int> request;
            // Requests with other MsgIds are read and thrown away by the condition itself. If the
            // wanted one never comes, ReadByte's assertion fails once the socket closes.
            while ((request = ReadRequest()).Item1 != msgId)
            {
            }
            return request.Item2;
        }

        /// <summary>
        /// Reads the client's next request: its MsgId and CSeq.
        /// </summary>
        public Tuple<string, int> ReadRequest()
        {
            string header = "";
            // Reads byte by byte until a line ending. The Trim check keeps reading past bare
            // "\r\n" lines, so only a non-empty header line ends the loop. Each byte is cast
            // straight to char, which fits the ASCII header text.
            while (!header.EndsWith("\r\n") || header.Trim().Length == 0)
                header += (char)ReadByte();
            string msgId = null;
            int cseq = 0, size = 0;
            // Unknown tokens such as ContentType are ignored; a missing MsgId stays null and a
            // missing CSeq or PayloadSize stays 0.
            foreach (string token in header.Trim().Split(' '))
            {
                if (token.StartsWith("MsgId:")) msgId = token.Substring(6);
                if (token.StartsWith("CSeq:")) cseq = int.Parse(token.Substring(5));
                if (token.StartsWith("PayloadSize:")) size = int.Parse(token.Substring(12));
            }
            // The header's "\r\n" is already consumed, so this skips the payload and the
            // "\r\n\r\n" trailer that Message writes, e.g. PayloadSize:2 skips 6 bytes.
            for (int i = 0; i < size + 4; i++)
                ReadByte();
            return Tuple.Create(msgId, cseq);
        }

        int ReadByte()
        {
            byte[] one = new byte[1];
            // Receive returns 0 once the client closes, so a closed connection fails the test here
            // instead of yielding zero bytes.
            Assert.Equal(1, socket.Receive(one));
            return one[0];
        }

        /// <summary>
        /// PayloadSize counts UTF-8 bytes rather than characters, so each "é" in the json adds 2.
        /// </summary>
        public static byte[] Message(string type, string msgId, int cseq, string json)
        {
            byte[] payload = Encoding.UTF8.GetBytes(json);
            return Encoding.UTF8.GetBytes(type + " MsgId:" + msgId + " CSeq:" + cseq + " PayloadSize:" + payload.Length +
                " ContentType:application/json\r\n" + json + "\r\n\r\n");
        }

        /// <summary>
        /// Writes the bytes in separate reads of the client, split at the given offsets.
        /// </summary>
        public void Write(byte[] data, params int[] splits)
        {
            int start = 0;
            // The data length is appended as the last split so the tail is sent too; splits must
            // be ascending and inside the data, e.g. length 100 with splits 27 and 60 sends 0–27,
            // 27–60 and 60–100.
            foreach (int split in new List<int>(splits) { data.Length })
            {
                socket.Send(data, start, split - start, SocketFlags.None);
                start = split;
                // The pause makes it likely that each piece reaches the client in its own read
                // rather than merged with the next.
                Thread.Sleep(50);
            }
        }

        public void Drop() { socket.Close(); }

        public void Dispose()
        {
            // socket is still null when Accept was never called.
            if (socket != null) socket.Close();
            listener.Stop();
        }
    }

    public class RmepClientTests
    {
        [Fact]
        public void ConnectsNegotiatesAnswersAndReconnects()
        {
            // Created before the client so its global handlers count the very first connection.
            ConnectionProbe probe = new ConnectionProbe();
            List<ClientStatus> statuses = new List<ClientStatus>();
            int port;
            RmepClient client;
            using (StandInEngine engine = new StandInEngine(version: "2.2"))
            {
                port = engine.Port;
                client = Library.NewClient(port);
                // Status events may arrive on another thread, so the list is locked here and when
                // it is checked at the end.
                client.OnClientStatusChanged += (c, status) => { lock (statuses) statuses.Add(status); };
                client.Connect();
                Wait.Until(() => probe.Connected == 1);
                Assert.Equal(new Version(2, 2), client.RemoteVersion);
                Assert.Equal(ClientStatus.Connected, client.Status);
                Assert.True(client.RemoteMode);

                object reply = null;
                client.SendRequest(new SetDualVideo { favorPrimaryVideo = true }, (c, r) => reply = r, null, null);
                Wait.Until(() => reply != null);

                RmepError? error = null;
                // Only an error handler is given; this engine answers ActivateLicense with FAULT.
                client.SendRequest(new ActivateLicense(), null, (c, e, info) => error = e, null);
                Wait.Until(() => error != null);
                Assert.Equal(RmepError.FAULT, error);
            }
            // Disposing the engine closes the connection: the probe sees one disconnect and
            // RmepObject.ConnectedClient is cleared.
            Wait.Until(() => probe.Disconnected == 1);
            Assert.Null(RmepObject.ConnectedClient);

            // Connect is not called again; the second Connected count shows the client found the
            // new engine on the same port by itself.
            using (StandInEngine engine = new StandInEngine(port))
            {
                Wait.Until(() => probe.Connected == 2 && client.Status == ClientStatus.Connected);
                client.Disconnect();
            }
            probe.Remove();
            lock (statuses)
            {
                // Only the first two entries, the presence of Reconnecting and the last entry are
                // fixed, because the number of Reconnecting entries depends on timing.
                Assert.Equal(ClientStatus.Connecting, statuses[0]);
                Assert.Equal(ClientStatus.Connected, statuses[1]);
                Assert.Contains(ClientStatus.Reconnecting, statuses);
                Assert.Equal(ClientStatus.Disconnected, statuses[statuses.Count - 1]);
            }
        }

        [Fact]
        public void ParsesSplitNonAsciiAndMalformedFramesAndMatchesRepliesByCSeq()
        {
            using (ScriptedEngine engine = new ScriptedEngine())
            {
                RmepClient client = Library.NewClient(engine.Port);
                client.Connect();
                engine.Accept();
                // On connecting, the client first sends Version_Request; its CSeq is needed to
                // answer it.
                Tuple<string, int> version = engine.ReadRequest();
                Assert.Equal("Version_Request", version.Item1);

                // A header that names no message type is skipped; the reply after it is split in
                // the middle of its header and inside a two-byte character.
                byte[] garbage = Encoding.UTF8.GetBytes("GARBAGE MsgId:x\r\n");
                byte[] reply = ScriptedEngine.Message("REPLY", "Version_Request", version.Item2,
                    "{\"MediaEngineVersion\":\"2.4 \u00e9dition\",\"major\":2,\"minor\":4}");
                byte[] data = new byte[garbage.Length + reply.Length];
                garbage.CopyTo(data, 0);
                reply.CopyTo(data, garbage.Length);
                // 0xC3 is the first UTF-8 byte of "é", so a split right after it puts the
                // character's second byte in the next read.
                int accent = Array.IndexOf(data, (byte)0xC3);
                // Three writes: the garbage line plus 10 bytes of the reply header, then up to and
                // including 0xC3, then the rest.
                engine.Write(data, garbage.Length + 10, accent + 1);

                Wait.Until(() => client.Status == ClientStatus.Connected);
                Assert.Equal("2.4 \u00e9dition", client.rtmeInfo.RTMEVersion);

                // Two requests answered in reverse order reach their own handlers.
                string first = null, second = null;
                RmepError? firstError = null;
                client.SendRequest(new SetDualVideo(), (c, r) => first = "first", (c, e, info) => firstError = e, null);
                client.SendRequest(new SetDualVideo(), (c, r) => second = "second", null, null);
                // Both requests share a MsgId, so only their CSeqs tell them apart; cseq2 belongs
                // to the second request.
                int cseq1 = engine.ReadRequest("INetworking_SetDualVideo"), cseq2 = engine.ReadRequest("INetworking_SetDualVideo");
                // Answering the later CSeq first shows that replies are matched by CSeq, not by
                // arrival order.
                engine.Write(ScriptedEngine.Message("REPLY", "INetworking_SetDualVideo", cseq2, "{}"));
                Wait.Until(() => second != null);
                Assert.Null(first);
                // A FAULT frame for cseq1 reaches the first request's error handler; its reply
                // handler is never called, as the next assertion checks.
                engine.Write(ScriptedEngine.Message("FAULT", "INetworking_SetDualVideo", cseq1, "{}"));
                Wait.Until(() => firstError != null);
                Assert.Equal(RmepError.FAULT, firstError);
                Assert.Null(first);

                // A request still open when the engine goes away fails with DISCONNECT.
                RmepError? error = null;
                client.SendRequest(new SetDualVideo(), null, (c, e, info) => error = e, null);
                // Reading the request first makes sure it is pending at the client when the socket
                // closes.
                engine.ReadRequest("INetworking_SetDualVideo");
                engine.Drop();
                Wait.Until(() => error != null);
                Assert.Equal(RmepError.DISCONNECT, error);
                client.Disconnect();
            }
        }
    }
}
