// Plays the SFB client's part with the connector plug-in, and no more: creates the platform, sinks
// its events, initializes it, lists the devices, reads and sets a volume, opens the HID device of
// a headset, tunes the camera (the video preview opens and is closed after a while, as a user would
// close it) and shuts the platform down, printing what comes back. It talks to the plug-in through
// the media-manager interfaces only, as the SFB client does.
//
// Usage: SfbHost.exe [--hid-wait seconds] [--preview seconds]
// Start the Media Engine stand-in (and the service) first; README.md has the commands.
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SFB.MediaManagerEx;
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

            MediaPlatformExImpl plugin = new MediaPlatformExImpl();
            IMediaPlatformEx platform = plugin;
            _IMediaPlatformEventsEx_Event events = plugin;
            events.PairingStateChanged += (source, oldState, newState) => Print("event PairingStateChanged " + oldState + " -> " + newState);
            events.DevicePnpEvent += (source, added, device) => Print("event DevicePnpEvent " + (added ? "added " : "removed ") + Describe(device));
            events.DevicePropertyChanged += (source, device, property, oldValue, newValue) => Print("event DevicePropertyChanged " + Describe(device) + " " + property + " " + oldValue + " -> " + newValue);

            platform.Initialize(true);
            Print("PairingState " + platform.PairingState);

            IMediaCollectionEx devices;
            platform.QueryMediaDevices((uint)(MM_EX_MEDIA_TYPE.MM_EX_MT_AUDIO | MM_EX_MEDIA_TYPE.MM_EX_MT_VIDEO), (uint)(MM_EX_MEDIA_DIRECTION.MM_EX_MD_CAPTURE | MM_EX_MEDIA_DIRECTION.MM_EX_MD_RENDER), out devices);
            Print(devices.Count + " devices");
            for (int i = 1; i <= devices.Count; i++)
                Print("  " + Describe((IMediaDeviceEx)devices[i]));

            IMediaDeviceEx microphone, speaker;
            platform.QueryDefaultDevice(MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO, MM_EX_ATTACH_POINT.MM_EX_AP_MIC, out microphone);
            platform.QueryDefaultDevice(MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO, MM_EX_ATTACH_POINT.MM_EX_AP_SINK, out speaker);
            Print("default microphone " + Describe(microphone) + ", default speaker " + Describe(speaker));

            if (speaker != null)
            {
                object volume;
                speaker.QueryProperty(MM_EX_DEVICE_PROPERTY.MM_EX_DEVICE_PROPERTY_VOLUME, out volume);
                Print("speaker volume " + volume + ", setting 32768");
                speaker.SetProperty(MM_EX_DEVICE_PROPERTY.MM_EX_DEVICE_PROPERTY_VOLUME, 32768, null);
                speaker.QueryProperty(MM_EX_DEVICE_PROPERTY.MM_EX_DEVICE_PROPERTY_VOLUME, out volume);
                Print("speaker volume " + volume);
            }

            for (int i = 1; i <= devices.Count; i++)
            {
                IMediaHidDeviceEx hid;
                ((IMediaDeviceEx)devices[i]).GetHidDevice(out hid);
                if (hid == null)
                    continue;
                Print("HID device of " + Describe((IMediaDeviceEx)devices[i]) + ": LCD " + hid.HasLCDScreen + ", mute LED " + hid.get_IsLEDSupported(MM_EX_HID_LED.MM_EX_HID_LED_MUTE));
                ((_IMediaHidEventsEx_Event)hid).OnEvent += (source, eventType, data) =>
                    Print("event HID OnEvent " + eventType + (data == null ? "" : " " + string.Join(", ", Enumerable.Range(1, data.Count).Select(n => (IMediaPropertyEx)data[n]).Select(p => p.Id + "=" + p.Value))));
                hid.SetLEDState(MM_EX_HID_LED.MM_EX_HID_LED_ACTIVE_CALL, true);
                hid.SetLCDText(MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_CALL_STATUS, "SfbHost");
                Print("HID active call LED on, call status text set; waiting " + hidWait + " s for HID events");
                Thread.Sleep(hidWait * 1000);
                break;
            }

            IMediaDeviceEx camera;
            platform.QueryDefaultDevice(MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO, MM_EX_ATTACH_POINT.MM_EX_AP_CAMERA, out camera);
            if (camera != null)
            {
                IMediaDeviceOptionsTunerEx tuner;
                platform.GetMediaDeviceOptionsTuner(out tuner);
                Thread tuning = new Thread(() => tuner.StartDeviceTuning(camera, 0L));
                tuning.SetApartmentState(ApartmentState.STA);
                tuning.Start();
                Thread.Sleep(preview * 1000);
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    Print("open window: " + form.Text + ", closing it");
                    form.Invoke((Action)form.Close);
                }
                tuning.Join();
            }

            platform.Shutdown();
            Print("PairingState " + platform.PairingState);
            return 0;
        }

        static string Describe(IMediaDeviceEx device)
        {
            if (device == null)
                return "none";
            object value;
            device.QueryProperty(MM_EX_DEVICE_PROPERTY.MM_EX_DEVICE_PROPERTY_INFO, out value);
            IMediaDeviceInfoEx info = (IMediaDeviceInfoEx)value;
            return "\"" + info.DisplayName + "\" (" + info.MediaType + ", " + info.MediaDirection + ")";
        }

        static void Print(string line)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + line);
        }
    }
}
