// Plays the SFB client's part with the connector plug-in, and no more: creates the platform, sinks
// its events, initializes it, lists the devices, reads and sets a volume, opens the HID device of
// a headset, tunes the camera (the video preview opens and is closed after a while, as a user
// would close it) and shuts the platform down, printing what comes back.
//
// The SFB client reaches the plug-in through COM. Here its media-manager interfaces cannot be
// named: SFBConnector.dll embeds them as local interop types (TypeIdentifier), which the compiler
// hides from other assemblies, and Mono has no type equivalence for a copy of one's own. So this
// host binds late, as a COM client does through IDispatch: members by name, enum values by their
// member names.
//
// Usage: SfbHost.exe [--hid-wait seconds] [--preview seconds]
// Start the Media Engine stand-in (and the service) first; README.md has the commands.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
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
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--hid-wait") hidWait = int.Parse(args[i + 1]);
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

            platform.Shutdown();
            Print("PairingState " + Get(platform, "PairingState"));
            return 0;
        }

        static string Describe(object device)
        {
            if (device == null)
                return "none";
            object info = Out(device, "QueryProperty", E("MM_EX_DEVICE_PROPERTY_INFO"));
            return "\"" + Get(info, "Description") + "\" (" + Get(info, "MediaType") + ", " + Get(info, "MediaDirection") + ")";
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
