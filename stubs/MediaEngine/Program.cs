// Stand-in for the remote Media Engine (the program on the user's endpoint that does the media).
// It cannot be had here, so this plain RMEP server on loopback TCP lets the library's code run:
// it answers the version request, answers every request with a reply of the same MsgId and CSeq
// (built from the request where a handler exists, see the other files), sends the devices listed
// in a JSON file, and refuses every licence activation, unlock, trial or computer ID request with
// a FAULT. Requests without a handler have no reply type and get an empty reply.
//
// Usage: MediaEngineStandIn.exe [--port N] [--version major.minor] [--devices file.json]
// Port 0 picks a free port. Once listening it prints "listening on port N". Each line on its
// standard input "notify <MsgId> <json>" is sent to every connected client as a NOTIFY; "quit"
// ends it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace MediaEngineStandIn
{
    /// <summary>
    /// Marks a static method <c>object M(Session session, JObject request)</c> that answers the
    /// request with the given MsgId; its result is the reply payload (null: an empty reply).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class RequestAttribute : Attribute
    {
        public readonly string MsgId;

        public RequestAttribute(string msgId)
        {
            MsgId = msgId;
        }
    }

    /// <summary>
    /// Thrown by a handler to answer its request with a FAULT.
    /// </summary>
    public class FaultException : Exception
    {
        public FaultException(string message) : base(message)
        {
        }
    }

    public static class Program
    {
        public static Version EngineVersion;
        public static string DevicesFile;
        public static readonly Dictionary<string, Func<Session, JObject, object>> Handlers = new Dictionary<string, Func<Session, JObject, object>>();
        static readonly List<Session> sessions = new List<Session>();

        public static int Main(string[] args)
        {
            int port = 9876;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--version") EngineVersion = new Version(args[i + 1]);
                else if (args[i] == "--devices") DevicesFile = Path.GetFullPath(args[i + 1]);
                else
                {
                    Console.Error.WriteLine("Unknown option " + args[i]);
                    return 2;
                }
            }

            foreach (MethodInfo method in typeof(Program).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                foreach (RequestAttribute attr in method.GetCustomAttributes(typeof(RequestAttribute), false))
                    Handlers[attr.MsgId] = (Func<Session, JObject, object>)Delegate.CreateDelegate(typeof(Func<Session, JObject, object>), method);

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on port " + ((IPEndPoint)listener.LocalEndpoint).Port);
            Console.Out.Flush();

            new Thread(() => AcceptLoop(listener)) { IsBackground = true }.Start();
            new Thread(WatchDevices) { IsBackground = true }.Start();

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string[] parts = line.Trim().Split(new[] { ' ' }, 3);
                if (parts.Length == 3 && parts[0] == "notify")
                    Broadcast(s => s.Notify(parts[1], JObject.Parse(parts[2])));
            }
            listener.Stop();
            return 0;
        }

        static void AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Session session = new Session(client);
                lock (sessions)
                    sessions.Add(session);
                new Thread(() =>
                {
                    session.Run();
                    lock (sessions)
                        sessions.Remove(session);
                }) { IsBackground = true }.Start();
            }
        }

        public static void Broadcast(Action<Session> action)
        {
            Session[] current;
            lock (sessions)
                current = sessions.ToArray();
            foreach (Session session in current)
                action(session);
        }

        static readonly string[] DeviceLists =
        {
            "availableVideoInputDevices", "availableAudioInputDevices", "availableAudioOutputDevices", "availableAudioRingingDevices",
            "prioritizedVideoInputDevices", "prioritizedAudioInputDevices", "prioritizedAudioOutputDevices", "prioritizedAudioRingingDevices",
            "availableHIDControls"
        };

        /// <summary>
        /// The device lists as the engine reports them: the device file's lists; a list that the
        /// file leaves out is empty.
        /// </summary>
        public static JObject ReadDevices()
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    JObject devices = DevicesFile != null && File.Exists(DevicesFile) ? JObject.Parse(File.ReadAllText(DevicesFile)) : new JObject();
                    foreach (string list in DeviceLists)
                        if (devices[list] == null)
                            devices[list] = new JArray();
                    return devices;
                }
                catch (Exception) when (attempt < 10)
                {
                    // The file may be in the middle of being written.
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Sends the device list again to every client whenever the device file changes.
        /// </summary>
        static void WatchDevices()
        {
            DateTime last = DevicesFile != null && File.Exists(DevicesFile) ? File.GetLastWriteTimeUtc(DevicesFile) : DateTime.MinValue;
            while (true)
            {
                Thread.Sleep(200);
                DateTime now = DevicesFile != null && File.Exists(DevicesFile) ? File.GetLastWriteTimeUtc(DevicesFile) : DateTime.MinValue;
                if (now != last)
                {
                    last = now;
                    Broadcast(s => s.SendDevices());
                }
            }
        }
    }
}
