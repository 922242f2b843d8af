// Part of the Media Engine stand-in (see Program.cs): one client connection, its RMEP framing and
// the engine state that belongs to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MediaEngineStandIn
{
    public class Session
    {
        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly object writeLock = new object();
        readonly List<Action> afterReply = new List<Action>();
        int nextId = 1;

        /// <summary>
        /// Engine state of this connection, kept by the handlers under names of their choosing.
        /// </summary>
        public readonly Dictionary<string, object> State = new Dictionary<string, object>();

        /// <summary>
        /// The version agreed with the client.
        /// </summary>
        public Version Version;

        public Session(TcpClient client)
        {
            this.client = client;
            stream = client.GetStream();
        }

        /// <summary>
        /// A new identifier for an object the engine creates, unique on this connection.
        /// </summary>
        public string NewId(string prefix)
        {
            return prefix + "-" + nextId++;
        }

        /// <summary>
        /// Runs the action once the reply to the current request has been sent.
        /// </summary>
        public void AfterReply(Action action)
        {
            afterReply.Add(action);
        }

        public void Notify(string msgId, object payload)
        {
            if (msgId.EndsWith("Events_OnTransferOffered"))
                ModelRequests.TransferOffered(this, msgId, (JObject)payload);
            Send("NOTIFY", msgId, -1, payload);
        }

        public void SendDevices()
        {
            Notify("IEndpointEvents_OnDeviceAvailabilityChanged", Program.ReadDevices());
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    string header = ReadHeader();
                    if (header == null)
                        break;
                    string type = null, msgId = null;
                    int cseq = -1, size = 0;
                    foreach (string token in header.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (type == null) type = token;
                        else if (token.StartsWith("MsgId:")) msgId = token.Substring(6);
                        else if (token.StartsWith("CSeq:")) cseq = int.Parse(token.Substring(5));
                        else if (token.StartsWith("PayloadSize:")) size = int.Parse(token.Substring(12));
                    }
                    byte[] payload = ReadBytes(size);
                    if (payload == null)
                        break;
                    if (type == "REQUEST")
                        HandleRequest(msgId, cseq, size > 0 ? Encoding.UTF8.GetString(payload) : "{}");
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                // The client went away, or a failed write closed the connection.
            }
            client.Close();
        }

        void HandleRequest(string msgId, int cseq, string json)
        {
            JObject request = JObject.Parse(json);
            Func<Session, JObject, object> handler;
            object reply = null;
            afterReply.Clear();
            if (Program.Handlers.TryGetValue(msgId, out handler))
            {
                try
                {
                    reply = handler(this, request);
                }
                catch (FaultException e)
                {
                    Send("FAULT", msgId, cseq, new JObject { ["reason"] = e.Message });
                    return;
                }
            }
            Send("REPLY", msgId, cseq, reply);
            foreach (Action action in afterReply.ToArray())
                action();
        }

        void Send(string type, string msgId, int cseq, object payload)
        {
            byte[] body = payload == null ? new byte[0] : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(payload));
            byte[] header = Encoding.UTF8.GetBytes(type + " MsgId:" + msgId + " CSeq:" + cseq + " PayloadSize:" + body.Length + " ContentType:application/json\r\n");
            byte[] end = Encoding.UTF8.GetBytes("\r\n\r\n");
            lock (writeLock)
            {
                try
                {
                    stream.Write(header, 0, header.Length);
                    stream.Write(body, 0, body.Length);
                    stream.Write(end, 0, end.Length);
                }
                catch (Exception)
                {
                    client.Close();
                }
            }
        }

        /// <summary>
        /// Reads the next header line, skipping the separator left from the previous message.
        /// </summary>
        string ReadHeader()
        {
            List<byte> line = new List<byte>();
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0)
                    return null;
                if (line.Count == 0 && (b == '\r' || b == '\n'))
                    continue;
                line.Add((byte)b);
                if (b == '\n' && line.Count > 1 && line[line.Count - 2] == '\r')
                    return Encoding.UTF8.GetString(line.ToArray()).Trim();
            }
        }

        byte[] ReadBytes(int count)
        {
            byte[] data = new byte[count];
            int done = 0;
            while (done < count)
            {
                int read = stream.Read(data, done, count - done);
                if (read <= 0)
                    return null;
                done += read;
            }
            return data;
        }
    }
}
