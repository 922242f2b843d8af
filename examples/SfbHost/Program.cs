// Plays the SFB client's part with the connector plug-in, and no more: creates the platform, sinks
// its events, initializes it, lists the devices, reads and sets a volume, opens the HID device of
// a headset, tunes the camera (the video preview opens and is closed after a while, as a user
// would close it), rings (a sound file), places a call (negotiates it, attaches the devices and
// then the sound file as the microphone, mutes, sends DTMF, ends it), runs the edge check (which
// moves it to the fallback engine) and shuts the platform down, printing what comes back.
//
// The SFB client reaches the plug-in through COM. Here its media-manager interfaces cannot be
// named: SFBConnector.dll embeds them as local interop types (TypeIdentifier), which the compiler
// hides from other assemblies, and Mono has no type equivalence for a copy of one's own. So this
// host binds late, as a COM client does through IDispatch: members by name, enum values by their
// member names.
//
// Usage: SfbHost.exe [--hid-wait seconds] [--preview seconds] [--sound file.wav]
// The sound is a WAV file of 16-bit PCM; without one the host writes a second of tone to a file.
// Start the Media Engine stand-in (and the service) first; README.md has the commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using SFBConnector;

namespace SfbHost
{
    static class Program
    {
        static int Main(string[] args)
        {
            int hidWait = 0, preview = 3;
            string sound = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--hid-wait") hidWait = int.Parse(args[i + 1]);
                else if (args[i] == "--sound") sound = args[i + 1];
                else if (args[i] == "--preview") preview = int.Parse(args[i + 1]);
                else
                {
                    Console.Error.WriteLine("Unknown option " + args[i]);
                    return 2;
                }
            }

            MediaPlatformExImpl platform = new MediaPlatformExImpl();
            On(platform, "PairingStateChanged", a => Print("event PairingStateChanged " + a[1] + " -> " + a[2]));
            On(platform, "DevicePnpEvent", a => Print("event DevicePnpEvent " + ((bool)a[1] ? "added " : "removed ") + Describe(a[2])));
            On(platform, "DevicePropertyChanged", a => Print("event DevicePropertyChanged " + Describe(a[1]) + " " + a[2] + " " + a[3] + " -> " + a[4]));

            platform.Initialize(true);
            Print("PairingState " + Get(platform, "PairingState"));
            if (Get(platform, "PairingState").ToString() != "MM_EX_VDI_PAIRING_STATE_CONNECTED")
            {
                Print("no Media Engine at the configured address");
                platform.Shutdown();
                AwaitUiThread();
                return 1;
            }

            // Audio and video (0x10000 | 0x20000), capture and render (1 | 2).
            MediaCollectionExImpl devices = (MediaCollectionExImpl)Out(platform, "QueryMediaDevices", 0x30000u, 3u);
            Print(devices.Count + " devices");
            for (int i = 1; i <= devices.Count; i++)
                Print("  " + Describe(devices[i]));

            object microphone = Out(platform, "QueryDefaultDevice", E("MM_EX_EMT_AUDIO"), E("MM_EX_AP_MIC"));
            object speaker = Out(platform, "QueryDefaultDevice", E("MM_EX_EMT_AUDIO"), E("MM_EX_AP_SINK"));
            Print("default microphone " + Describe(microphone) + ", default speaker " + Describe(speaker));

            if (speaker != null)
            {
                // A device reads its volume from the engine as it is listed.
                for (int i = 0; i < 50 && (int)Out(speaker, "QueryProperty", E("MM_EX_DEVICE_PROPERTY_VOLUME")) == 0; i++)
                    Thread.Sleep(20);
                Print("speaker volume " + Out(speaker, "QueryProperty", E("MM_EX_DEVICE_PROPERTY_VOLUME")) + ", setting 32768");
                Call(speaker, "SetProperty", E("MM_EX_DEVICE_PROPERTY_VOLUME"), 32768, null);
                Print("speaker volume " + Out(speaker, "QueryProperty", E("MM_EX_DEVICE_PROPERTY_VOLUME")));
            }

            for (int i = 1; i <= devices.Count; i++)
            {
                object hid = Out(devices[i], "GetHidDevice");
                if (hid == null)
                    continue;
                Print("HID device of " + Describe(devices[i]) + ": LCD " + Get(hid, "HasLCDScreen") + ", mute LED " + Call(hid, "get_IsLEDSupported", E("MM_EX_HID_LED_MUTE")));
                On(hid, "OnEvent", a => Print("event HID OnEvent " + a[1] + (a[2] == null ? "" : " " + string.Join(", ",
                    Enumerable.Range(1, ((MediaCollectionExImpl)a[2]).Count).Select(n => ((MediaCollectionExImpl)a[2])[n]).Select(p => Get(p, "Id") + "=" + Get(p, "Value"))))));
                Call(hid, "SetLEDState", E("MM_EX_HID_LED_ACTIVE_CALL"), true);
                Call(hid, "SetLCDText", E("MM_EX_HID_LCD_TEXT_FIELD_CALL_STATUS"), "SfbHost");
                Print("HID active call LED on, call status text set; waiting " + hidWait + " s for HID events");
                Thread.Sleep(hidWait * 1000);
                break;
            }

            object camera = Out(platform, "QueryDefaultDevice", E("MM_EX_EMT_MAINVIDEO"), E("MM_EX_AP_CAMERA"));
            if (camera != null)
            {
                object tuner = Out(platform, "GetMediaDeviceOptionsTuner");
                Thread tuning = new Thread(() => Call(tuner, "StartDeviceTuning", camera, 0L));
                tuning.SetApartmentState(ApartmentState.STA);
                tuning.Start();
                Thread.Sleep(preview * 1000);
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "VideoPreview").ToList())
                {
                    Print("open window \"" + form.Text + "\", closing it");
                    form.Invoke((Action)form.Close);
                }
                tuning.Join();
            }

            sound = sound ?? Tone();
            PlaySound(platform, sound);

            PlaceCall(platform, microphone, speaker, camera, sound);

            CheckEdge(platform);

            platform.Shutdown();
            AwaitUiThread();
            Print("PairingState " + Get(platform, "PairingState"));
            return 0;
        }

        /// <summary>
        /// Calls bob and ends the call. The far end is a second call on the same engine: its flow
        /// answers the offer with the parameters the platform picks for it.
        /// </summary>
        static void PlaceCall(object platform, object microphone, object speaker, object camera, string sound)
        {
            List<string> seen = new List<string>();
            Action<string> note = line => { lock (seen) seen.Add(line); Print("event " + line); };
            Action<string> waitFor = prefix => { for (int i = 0; i < 500 && !seen.ToArray().Any(l => l.StartsWith(prefix)); i++) Thread.Sleep(20); };
            object offer = null, answer = null, audio = null, video = null;

            object call = Out(platform, "CreateMediaCall", "sip:alice@example.com", Environment.MachineName, false, 1u, null);
            object flow = Out(call, "CreateMediaFlow", "sfbhost-call", "sip:bob@example.com", E("MM_EX_SECL_SUPPORTED"), null);
            object farCall = Out(platform, "CreateMediaCall", "sip:bob@example.com", Environment.MachineName, false, 1u, null);
            object farFlow = Out(farCall, "CreateMediaFlow", "sfbhost-far-end", "sip:alice@example.com", E("MM_EX_SECL_SUPPORTED"), null);
            On(flow, "ChannelCreated", a =>
            {
                string type = Get(a[1], "MediaType").ToString();
                if (type == "MM_EX_EMT_AUDIO") audio = a[1]; else video = a[1];
                On(a[1], "MediaChanged", m => note("MediaChanged " + type + " " + m[1] + " " + m[2]));
                On(a[1], "OnSetProperty", m => note("OnSetProperty " + type + " " + m[1] + " " + m[3] + " hr " + m[4]));
                note("ChannelCreated " + type);
            });
            On(flow, "OfferReady", a => { offer = a[2]; note("OfferReady hr " + a[1] + ":\n" + ((MediaCollectionExImpl)a[2]).Count + " session, " + Get(((MediaCollectionExImpl)a[2])[1], "DataBlob")); });
            On(farFlow, "AnswerReady", a => { answer = a[3]; note("far end AnswerReady hr " + a[1] + ":\n" + Get(a[3], "DataBlob")); });
            On(flow, "OnProcessAnswerDone", a => note("OnProcessAnswerDone hr " + a[3] + ", accepted " + a[4]));
            On(flow, "OnCompleteNegotiationDone", a => note("OnCompleteNegotiationDone " + a[1] + " hr " + a[2]));
            On(flow, "ConnectivityChanged", a => note("ConnectivityChanged " + a[1]));

            MediaCollectionExImpl parameters = new MediaCollectionExImpl();
            foreach (string type in new[] { "MM_EX_EMT_AUDIO", "MM_EX_EMT_MAINVIDEO" })
            {
                object parameter = Activator.CreateInstance(typeof(MediaPlatformExImpl).Assembly.GetType("SFBConnector.MediaParameterExImpl"), true);
                parameter.GetType().GetProperty("Type").SetValue(parameter, E(type));
                parameter.GetType().GetProperty("Config").SetValue(parameter, E("MM_EX_MC_BIDIRECTIONAL"));
                parameters.AddToCollection(parameter);
            }
            Print("SetMediaParameters: negotiation required " + Out(flow, "SetMediaParameters", parameters));
            Out(flow, "StartNegotiation", false);
            waitFor("OfferReady");

            object[] best = { offer, 3u, 0u, null, false, E("MM_EX_SECL_SUPPORTED"), null, null, null, null, null };
            Call(platform, "GetBestMediaParameters", best);
            Call(farFlow, "GetAnswer", false, false, best[10], offer, null, null);
            waitFor("far end AnswerReady");
            object[] process = { false, false, false, "bob", answer, null };
            Call(flow, "ProcessAnswer", process);
            Print("ProcessAnswer: accepted " + process[5]);
            waitFor("OnProcessAnswerDone");
            Call(flow, "CompleteNegotiation", E("MM_EX_NS_SUCCESS"));
            Call(farFlow, "CompleteNegotiation", E("MM_EX_NS_SUCCESS"));
            waitFor("ConnectivityChanged");

            Call(audio, "AttachDevice", E("MM_EX_AP_MIC"), microphone);
            Call(audio, "AttachDevice", E("MM_EX_AP_SINK"), speaker);
            if (camera != null)
                Call(video, "AttachDevice", E("MM_EX_AP_CAMERA"), camera);
            Print("attached " + Describe(microphone) + ", " + Describe(speaker) + ", " + Describe(camera));
            Call(audio, "AttachDevice", E("MM_EX_AP_MIC"), Out(platform, "CreateMediaPlayerDevice", sound, E("MM_EX_MT_AUDIO")));
            Print("attached the file " + sound + " as the microphone");
            foreach (bool mute in new[] { true, false })
            {
                try
                {
                    Call(audio, "SetProperty", E("MM_EX_CHANNEL_PROPERTY_STREAM_PAUSED"), E("MM_EX_MD_CAPTURE"), mute, null);
                }
                catch (TargetInvocationException e)
                {
                    Print((mute ? "mute" : "unmute") + " pending, HRESULT " + ((ExternalException)e.InnerException).ErrorCode.ToString("X"));
                }
                waitFor("OnSetProperty MM_EX_EMT_AUDIO MM_EX_CHANNEL_PROPERTY_STREAM_PAUSED " + mute);
            }
            foreach (string tone in new[] { "MM_EX_DTMF_TONE_1", "MM_EX_DTMF_TONE_2", "MM_EX_DTMF_TONE_3" })
                Call(audio, "SendDtmfTone", E(tone));
            Print("sent DTMF 1 2 3");

            Call(flow, "Terminate");
            Call(call, "Terminate");
            Call(farFlow, "Terminate");
            Call(farCall, "Terminate");
            waitFor("ConnectivityChanged False");
            Print("call ended");
        }

        /// <summary>
        /// Rings once on the ringing device, as for an incoming call.
        /// </summary>
        static void PlaySound(object platform, string sound)
        {
            object ringing = Out(platform, "CreateSoundPlayback", E("MM_EX_RINGING_SOUND"), sound, false);
            ManualResetEvent completed = new ManualResetEvent(false);
            On(ringing, "OnPlaybackCompleted", a => { Print("event OnPlaybackCompleted"); completed.Set(); });
            Call(ringing, "Play");
            Print("ringing sound " + sound + (completed.WaitOne(10000) ? " played" : " not played within 10 s"));
        }

        /// <summary>
        /// Hands the platform the client's ICE servers, none here: the remote engine's test call
        /// then has no relay candidate, so the edge check moves the connection to the fallback
        /// engine (FallbackMediaEngineAddress); the pairing state follows the reconnection.
        /// </summary>
        static void CheckEdge(object platform)
        {
            Call(platform, "SetProperty", E("MM_EX_PLATFORM_PROPERTY_ICESERVERS"), new MediaCollectionExImpl());
            Print("ICE servers set (none), edge check running");
            for (int i = 0; i < 250 && Get(platform, "PairingState").ToString() == "MM_EX_VDI_PAIRING_STATE_CONNECTED"; i++)
                Thread.Sleep(20);
            for (int i = 0; i < 500 && Get(platform, "PairingState").ToString() != "MM_EX_VDI_PAIRING_STATE_CONNECTED"; i++)
                Thread.Sleep(20);
            Print("PairingState " + Get(platform, "PairingState"));
        }

        /// <summary>
        /// A second of 440 Hz tone, 16-bit PCM mono at 8 kHz, in a WAV file in the temp folder.
        /// </summary>
        static string Tone()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sfbhost-tone.wav");
            using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(System.IO.File.Create(file)))
            {
                writer.Write("RIFF".ToCharArray());
                writer.Write(36 + 16000);
                writer.Write("WAVEfmt ".ToCharArray());
                foreach (int field in new[] { 16, 1 | 1 << 16, 8000, 16000, 2 | 16 << 16 })
                    writer.Write(field);
                writer.Write("data".ToCharArray());
                writer.Write(16000);
                for (int i = 0; i < 8000; i++)
                    writer.Write((short)(8000 * Math.Sin(2 * Math.PI * 440 * i / 8000)));
            }
            return file;
        }

        static string Describe(object device)
        {
            if (device == null)
                return "none";
            object info = Out(device, "QueryProperty", E("MM_EX_DEVICE_PROPERTY_INFO"));
            return "\"" + Get(info, "Description") + "\" (" + Get(info, "MediaType") + ", " + Get(info, "MediaDirection") + ")";
        }

        /// <summary>
        /// Waits until the plug-in's UI thread has run what Shutdown queued on it: the tray icon and
        /// its balloon are removed there. A client goes on running after Shutdown; a host that
        /// ended at once would have Mono finalize the icon after its X connection is closed, or
        /// abort the thread while it removes the icon, which ends the process with an exception.
        /// </summary>
        static void AwaitUiThread()
        {
            object ui = Type.GetType("MediaEngine.Utils.StatusNotification, MediaEngine").GetField("callDispatcher", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            ManualResetEvent done = new ManualResetEvent(false);
            Call(ui, "AsyncInvoke", (Action)(() => done.Set()));
            done.WaitOne();
        }

        static void Print(string line)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + line);
        }

        #region Late binding

        static readonly Type[] enums = typeof(MediaPlatformExImpl).Assembly.GetTypes().Where(t => t.IsEnum && t.Namespace == "SFB.MediaManagerEx").ToArray();

        static object E(string name)
        {
            return enums.Where(t => Enum.GetNames(t).Contains(name)).Select(t => Enum.Parse(t, name)).Single();
        }

        static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method).Invoke(target, args);
        }

        /// <summary>
        /// Calls a method whose last parameter is its only out parameter and returns that.
        /// </summary>
        static object Out(object target, string method, params object[] args)
        {
            object[] all = args.Concat(new object[] { null }).ToArray();
            Call(target, method, all);
            return all[all.Length - 1];
        }

        static object Get(object target, string property)
        {
            return target.GetType().GetProperty(property).GetValue(target);
        }

        /// <summary>
        /// Sinks the event with a handler that gets its arguments boxed.
        /// </summary>
        static void On(object source, string name, Action<object[]> handler)
        {
            EventInfo info = source.GetType().GetEvent(name);
            ParameterExpression[] parameters = info.EventHandlerType.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            Expression call = Expression.Invoke(Expression.Constant(handler), Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object)))));
            info.AddEventHandler(source, Expression.Lambda(info.EventHandlerType, call, parameters).Compile());
        }

        #endregion
    }
}
