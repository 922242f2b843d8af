/*
 * Gives the tests late-bound access to the connector and a private engine per test, then checks
 * the platform's pairing, devices, HID, tuning and shutdown. Com finds methods, properties and
 * events by name, resolves enum values by member name and turns events into object arrays.
 * SfbEngine copies the example devices file to a unique temporary file, starts an engine on it and
 * points the engine address setting at it; tests change devices by rewriting that file.
 * SfbPlatformTests start a platform from an SfbEngine, poll with Wait.Until for asynchronous
 * effects, and shut it down in finally so later tests start clean.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using MediaEngine.Model;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using SFBConnector;
using Xunit;

namespace MediaEngine.Tests
{
    /// <summary>
    /// Late-bound access to the plug-in, as its COM host has it. The media-manager interfaces and
    /// enums are embedded in SFBConnector.dll as local interop types (TypeIdentifier): the compiler
    /// hides them from other assemblies, and Mono has no type equivalence for a copy of one's own,
    /// so members are reached by name and enum values by their member names.
    /// </summary>
    public static class Com
    {
        /// <summary>
        /// Read once: all enums of the interop namespace inside the connector assembly.
        /// </summary>
        static readonly Type[] enums = typeof(MediaPlatformExImpl).Assembly.GetTypes().Where(t => t.IsEnum && t.Namespace == "SFB.MediaManagerEx").ToArray();

        public static object E(string name)
        {
            // Single throws when no enum has the name or more than one has it, so a name must be
            // unique across these enums.
            return enums.Where(t => Enum.GetNames(t).Contains(name)).Select(t => Enum.Parse(t, name)).Single();
        }

        /// <summary>
        /// Calls the method; out arguments come back in args, an exception as itself.
        /// </summary>
        public static object Call(object target, string method, params object[] args)
        {
            try
            {
                // Reflection copies out arguments back into args, which callers read afterwards.
                return target.GetType().GetMethod(method).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the target's own exception with its stack, so tests can catch
                // COMException directly.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Calls a method whose last parameter is its only out parameter and returns that.
        /// </summary>
        public static object Out(object target, string method, params object[] args)
        {
            // Appends one null slot for the out parameter; reflection fills it during the call.
            object[] all = args.Concat(new object[] { null }).ToArray();
            Call(target, method, all);
            return all[all.Length - 1];
        }

        public static object Get(object target, string property)
        {
            return target.GetType().GetProperty(property).GetValue(target);
        }

        public static void Set(object target, string property, object value)
        {
            target.GetType().GetProperty(property).SetValue(target, value);
        }

        /// <summary>
        /// Sinks the event with a handler that gets its arguments boxed.
        /// </summary>
        public static void On(object source, string name, Action<object[]> handler)
        {
            // Builds a delegate of the event's exact type that boxes each parameter into an object
            // array; index 0 is the delegate's first parameter, which the handlers here skip.
            EventInfo info = source.GetType().GetEvent(name);
            ParameterExpression[] parameters = info.EventHandlerType.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            Expression call = Expression.Invoke(Expression.Constant(handler), Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object)))));
            info.AddEventHandler(source, Expression.Lambda(info.EventHandlerType, call, parameters).Compile());
        }
    }

    /// <summary>
    /// A private engine stand-in with the host example's devices (a headset with a HID control),
    /// with the engine address setting pointing at it, as the connector platform reads it.
    /// </summary>
    public sealed class SfbEngine : IDisposable
    {
        /// <summary>
        /// A unique name per engine, so tests can edit their devices without touching one
        /// another's.
        /// </summary>
        public readonly string DevicesFile = Path.Combine(Path.GetTempPath(), "sfb-devices-" + Guid.NewGuid().ToString("N") + ".json");
        public readonly StandInEngine Engine;

        public SfbEngine()
        {
            string dir = StandInEngine.TestDirectory;
            // Walks up from the test directory until an ancestor has the example devices file;
            // TrimEnd stops GetDirectoryName from returning the same directory for a trailing
            // slash.
            while (!File.Exists(Path.Combine(dir, "examples", "SfbHost", "devices.json")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            File.Copy(Path.Combine(dir, "examples", "SfbHost", "devices.json"), DevicesFile);
            Engine = new StandInEngine(devicesFile: DevicesFile);
            // Disposed first in Dispose, before the engine it points at.
            address = Library.EngineAddress(Engine.Port);
        }

        readonly IDisposable address;

        /// <summary>
        /// A platform as the SFB client starts it, with its pairing events recorded.
        /// </summary>
        public MediaPlatformExImpl Start(List<string> pairing = null)
        {
            MediaPlatformExImpl platform = new MediaPlatformExImpl();
            // Sinked before Initialize so the first transitions are recorded as "old>new"; with no
            // list the handler does nothing.
            Com.On(platform, "PairingStateChanged", a => pairing?.Add(a[1] + ">" + a[2]));
            platform.Initialize(true);
            return platform;
        }

        /// <summary>
        /// Each read parses the file anew; a write replaces it, after which tests wait for the
        /// platform to report the change.
        /// </summary>
        public JObject Devices
        {
            get { return JObject.Parse(File.ReadAllText(DevicesFile)); }
            set { File.WriteAllText(DevicesFile, value.ToString()); }
        }

        public void Dispose()
        {
            address.Dispose();
            Engine.Dispose();
            File.Delete(DevicesFile);
            // The engine keeps the HID state in this second file, next to the devices file.
            File.Delete(DevicesFile + ".hid.json");
        }

        /// <summary>
        /// QueryMediaDevices with masks of MM_EX_MEDIA_TYPE (audio 0x10000, video 0x20000) and
        /// MM_EX_MEDIA_DIRECTION (capture 1, render 2).
        /// </summary>
        public static List<object> Query(object platform, uint types, uint directions)
        {
            object devices = Com.Out(platform, "QueryMediaDevices", types, directions);
            // The collection is 1-based, so indexes run from 1 to Count.
            return Enumerable.Range(1, (int)Com.Get(devices, "Count")).Select(i => ((MediaCollectionExImpl)devices)[i]).ToList();
        }

        public static string Name(object device)
        {
            // A null device gives a null name.
            return device == null ? null : (string)Com.Get(Com.Out(device, "QueryProperty", Com.E("MM_EX_DEVICE_PROPERTY_INFO")), "Description");
        }

        public static object Device(object platform, string name)
        {
            // 0x30000 is audio 0x10000 plus video 0x20000, and 3 is capture 1 plus render 2;
            // Single throws unless exactly one device has the name.
            return Query(platform, 0x30000, 3).Single(d => Name(d) == name);
        }
    }

    /// <summary>
    /// The connector platform's jobs as the SFB client drives it, each with its own engine.
    /// </summary>
    public class SfbPlatformTests
    {
        const string Connecting = "MM_EX_VDI_PAIRING_STATE_CONNECTING", Connected = "MM_EX_VDI_PAIRING_STATE_CONNECTED", Disconnected = "MM_EX_VDI_PAIRING_STATE_DISCONNECTED";

        /// <summary>
        /// The ID the platform's WMI client publishes under: WMI clients of earlier tests in this
        /// process stay subscribed to the library and may publish to the same service.
        /// </summary>
        static string ClientId(MediaPlatformExImpl platform)
        {
            // Both fields are private and read by reflection.
            object wmiClient = typeof(MediaPlatformExImpl).GetField("wmiClient", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(platform);
            return (string)wmiClient.GetType().GetField("ClientID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wmiClient);
        }

        static IEnumerable<JToken> Published(RunningService service, string className, string id)
        {
            // Filtering by client ID ignores instances that clients of earlier tests publish to
            // the same service.
            return service.Instances(className).Where(c => (string)c["RTC_ClientID"] == id);
        }

        [Fact]
        public void StartConnectsListsDevicesPublishesAndTurnsTheTrayOn()
        {
            using (RunningService service = new RunningService())
            using (SfbEngine sfb = new SfbEngine())
            {
                List<string> pairing = new List<string>();
                MediaPlatformExImpl platform = sfb.Start(pairing);
                try
                {
                    Assert.Equal(Connected, Com.Get(platform, "PairingState").ToString());
                    // Initialize runs through connecting to connected, recorded in that order.
                    Assert.Equal(new[] { Disconnected + ">" + Connecting, Connecting + ">" + Connected }, pairing);
                    Assert.Same(platform.client, RmepObject.ConnectedClient);
                    Assert.Same(platform.client, StatusNotification.Client);
                    Assert.True(StatusNotification.Enabled);
                    // Five devices, as in the copied devices file, and five device instances
                    // published below.
                    Assert.Equal(5, platform.deviceCollection.Count);
                    string id = ClientId(platform);
                    Wait.Until(() => Published(service, "Obrotro_HDXRTConnector", id).Any(c => (string)c["RTC_Status"] == "Connected")
                        && Published(service, "Obrotro_HDXRTConnector_Device", id).Count() == 5);
                }
                finally
                {
                    platform.Shutdown();
                }
            }
        }

        [Fact]
        public void DevicesDefaultsVolumesAndDeviceChanges()
        {
            using (SfbEngine sfb = new SfbEngine())
            {
                MediaPlatformExImpl platform = sfb.Start();
                List<string> events = new List<string>();
                Com.On(platform, "DevicePnpEvent", a => events.Add(((bool)a[1] ? "+" : "-") + SfbEngine.Name(a[2])));
                Com.On(platform, "DevicePropertyChanged", a => events.Add(SfbEngine.Name(a[1]) + " " + a[2] + " " + a[4]));
                Func<string, object> defaultDevice = point => Com.Out(platform, "QueryDefaultDevice", Com.E("MM_EX_EMT_AUDIO"), Com.E(point));
                // The engine's volume arrives asynchronously, so tests poll this.
                Func<object, int> volume = device => (int)Com.Out(device, "QueryProperty", Com.E("MM_EX_DEVICE_PROPERTY_VOLUME"));
                try
                {
                    Assert.Equal("Headset Microphone", SfbEngine.Name(defaultDevice("MM_EX_AP_MIC")));
                    object speaker = defaultDevice("MM_EX_AP_SINK");

                    // The volume the engine reports (100 of 100), then one set by the client (32768
                    // of 65535) as the engine reports it back.
                    Wait.Until(() => volume(speaker) == 65535);
                    // After SetProperty, UpdateVolume fetches the value the engine reports back.
                    Com.Call(speaker, "SetProperty", Com.E("MM_EX_DEVICE_PROPERTY_VOLUME"), 32768, null);
                    ((MediaDeviceExImpl)speaker).UpdateVolume();
                    // The engine reports 50 of 100, read back as 50 * 65535 / 100 = 32767, not the
                    // 32768 that was set.
                    Wait.Until(() => volume(speaker) == 50 * 65535 / 100);

                    // The engine reports the device it was asked to use.
                    object desk = SfbEngine.Device(platform, "Desk Microphone");
                    Com.Call(platform, "SetDefaultDevice", Com.E("MM_EX_EMT_AUDIO"), Com.E("MM_EX_AP_MIC"), desk);
                    // Reference equality: the default query returns the same device object once
                    // the engine has switched.
                    Wait.Until(() => defaultDevice("MM_EX_AP_MIC") == desk);

                    // A device unplugged, another plugged in, and the default speaker moved.
                    JObject devices = sfb.Devices;
                    // A new unique ID with a new name reads as one device removed and another
                    // added.
                    devices["availableAudioInputDevices"][1]["UniqueId"] = "mic-3";
                    devices["availableAudioInputDevices"][1]["Name"] = "Webcam Microphone";
                    devices["availableAudioOutputDevices"][0]["IsDefaultCommunicationsDevice"] = false;
                    devices["availableAudioOutputDevices"][1]["IsDefaultCommunicationsDevice"] = true;
                    sfb.Devices = devices;
                    // Device events arrive asynchronously, so the test waits for all four before
                    // checking their order.
                    Wait.Until(() => events.Count == 4);
                    Assert.Equal(new[] { "-Desk Microphone", "+Webcam Microphone",
                        "Headset Earphone MM_EX_DPC_ISSYSTEMDEFAULTCOMMUNICATIONDEVICE False", "Speakers MM_EX_DPC_ISSYSTEMDEFAULTCOMMUNICATIONDEVICE True" }, events);
                    Assert.Equal(5, platform.deviceCollection.Count);
                    // The existing device object is kept across the change, not replaced.
                    Assert.Same(speaker, SfbEngine.Device(platform, "Headset Earphone"));
                }
                finally
                {
                    platform.Shutdown();
                }
            }
        }

        [Fact]
        public void HidDeviceSetsLightsAndDisplayAndRaisesButtonEvents()
        {
            using (SfbEngine sfb = new SfbEngine())
            {
                MediaPlatformExImpl platform = sfb.Start();
                try
                {
                    // A device without a HID control returns null.
                    Assert.Null(Com.Out(SfbEngine.Device(platform, "Desk Microphone"), "GetHidDevice"));
                    object hid = Com.Out(SfbEngine.Device(platform, "Headset Microphone"), "GetHidDevice");
                    Com.Call(hid, "SetLEDState", Com.E("MM_EX_HID_LED_MUTE"), true);
                    Com.Call(hid, "SetLCDText", Com.E("MM_EX_HID_LCD_TEXT_FIELD_CALL_STATUS"), "In a call");
                    string stateFile = sfb.DevicesFile + ".hid.json";
                    // The engine writes the state file asynchronously, so the test waits for the
                    // text before parsing it.
                    Wait.Until(() => File.Exists(stateFile) && File.ReadAllText(stateFile).Contains("In a call"));
                    JObject shown = (JObject)JObject.Parse(File.ReadAllText(stateFile))["hid-1"];
                    Assert.True((bool)shown["leds"][0x80009.ToString()]);
                    // LCD fields are keyed by the display field's integer value.
                    Assert.Equal("In a call", (string)shown["lcd"][((int)DVDisplayFieldSupportIndex.DISPLAY_FIELD_CALL_STATUS).ToString()]);

                    // The phone-mute button, on another device and then on this one.
                    List<string> events = new List<string>();
                    // Records the event type and the boolean that the event's property returns.
                    Com.On(hid, "OnEvent", a => events.Add(a[1] + " " + Com.Get(Com.Call(a[2], "get_Property", 0x00060801), "BoolValue")));
                    // An event for another HID device comes first; the single recorded line shows
                    // only this device's event is raised.
                    sfb.Engine.Notify("IEndpointEvents_OnHIDEvent", "{\"compositeIdentifier\":\"hid-2\",\"usage\":720943,\"on\":true}");
                    sfb.Engine.Notify("IEndpointEvents_OnHIDEvent", "{\"compositeIdentifier\":\"hid-1\",\"usage\":720943,\"on\":true}");
                    Wait.Until(() => events.Count > 0);
                    Assert.Equal(new[] { "MM_EX_HID_EVENT_MUTE True" }, events);
                }
                finally
                {
                    platform.Shutdown();
                }
            }
        }

        [Fact]
        public void TuningTheCameraOpensTheVideoPreview()
        {
            using (SfbEngine sfb = new SfbEngine())
            {
                MediaPlatformExImpl platform = sfb.Start();
                try
                {
                    object tuner = Com.Out(platform, "GetMediaDeviceOptionsTuner");
                    object camera = SfbEngine.Device(platform, "USB Camera");
                    // StartDeviceTuning blocks while the preview form is open, so it runs on its
                    // own STA thread for WinForms.
                    Thread tuning = new Thread(() => Com.Call(tuner, "StartDeviceTuning", camera, 0L));
                    tuning.SetApartmentState(ApartmentState.STA);
                    tuning.Start();
                    Form preview = null;
                    Wait.Until(() => (preview = Application.OpenForms.OfType<MediaEngine.UI.VideoPreview>().FirstOrDefault()) != null);
                    Assert.True(tuning.IsAlive, "the preview is modal over the client's dialog");
                    // The form is closed on its own thread through Invoke, which lets
                    // StartDeviceTuning return.
                    preview.Invoke((Action)preview.Close);
                    // Fails if tuning does not return within ten seconds of the close.
                    Assert.True(tuning.Join(10000));
                }
                finally
                {
                    platform.Shutdown();
                }
            }
        }

        [Fact]
        public void ShutdownDisconnectsRevokesAndTurnsTheTrayOff()
        {
            using (RunningService service = new RunningService())
            using (SfbEngine sfb = new SfbEngine())
            {
                List<string> pairing = new List<string>();
                MediaPlatformExImpl platform = sfb.Start(pairing);
                string id = ClientId(platform);
                Wait.Until(() => Published(service, "Obrotro_HDXRTConnector", id).Any());
                platform.Shutdown();
                // The third transition, after connecting and connected.
                Assert.Equal(Connected + ">" + Disconnected, pairing[2]);
                Wait.Until(() => !Published(service, "Obrotro_HDXRTConnector", id).Concat(Published(service, "Obrotro_HDXRTConnector_Device", id)).Any());
                Assert.Null(RmepObject.ConnectedClient);
                Assert.False(StatusNotification.Enabled);
                Assert.Null(StatusNotification.Client);
                // Shutting down a platform that was never initialized must not throw.
                new MediaPlatformExImpl().Shutdown();

                // The next platform's devices do not bring back those of the one shut down.
                MediaPlatformExImpl next = sfb.Start();
                Wait.Until(() => Published(service, "Obrotro_HDXRTConnector_Device", ClientId(next)).Count() == 5);
                // Leaves time for any late publication under the old ID to arrive before the final
                // check.
                Thread.Sleep(1000);
                next.Shutdown();
                Assert.Empty(Published(service, "Obrotro_HDXRTConnector_Device", id));
            }
        }

        /// <summary>
        /// A lost engine is being reconnected (connecting), then found missing (disconnected).
        /// </summary>
        [Fact]
        public void PairingStateFollowsTheConnectionStatus()
        {
            List<string> pairing = new List<string>();
            MediaPlatformExImpl platform;
            using (SfbEngine sfb = new SfbEngine())
                platform = sfb.Start(pairing);
            try
            {
                // Two transitions from Start, then two more after the engine is gone.
                Wait.Until(() => pairing.Count == 4);
                Assert.Equal(new[] { Connected + ">" + Connecting, Connecting + ">" + Disconnected }, pairing.Skip(2));
                Assert.Equal(Disconnected, Com.Get(platform, "PairingState").ToString());
            }
            finally
            {
                platform.Shutdown();
            }
        }
    }
}
