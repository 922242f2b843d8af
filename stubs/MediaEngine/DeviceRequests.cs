// Part of the Media Engine stand-in (see Program.cs): requests on the endpoint's devices themselves.
// Device volumes: each device keeps the volume last set (0-100), starting at 100.
// HID controls (headsets and phones with LEDs, icons and a display): the engine drives their lights
// and display; having no hardware, the stand-in keeps what each control shows, by composite
// identifier, and writes it to the file "<devices file>.hid.json" after every change, where users
// and tests can read it. A pressed button is an engine event: type it on the console, e.g.
// notify IEndpointEvents_OnHIDEvent {"compositeIdentifier":"hid-1","usage":720943,"on":true}
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace MediaEngineStandIn
{
    static class DeviceRequests
    {
        /// <summary>
        /// Volumes set on the devices, by type and unique ID; the devices belong to the endpoint,
        /// whichever client asks.
        /// </summary>
        static readonly Dictionary<string, int> volumes = new Dictionary<string, int>();

        [Request("IDevice_GetVolume")]
        static object GetVolume(Session session, JObject request)
        {
            return new JObject { ["GetVolume"] = VolumeOf(request) };
        }

        /// <summary>
        /// A device has one volume here: its master volume is the volume last set on it.
        /// </summary>
        [Request("IDevice_GetMasterVolume")]
        static object GetMasterVolume(Session session, JObject request)
        {
            ModelRequests.DeviceOfType(request["Type"], request["UniqueId"]);
            return new JObject { ["GetMasterVolume"] = VolumeOf(request) };
        }

        static int VolumeOf(JObject request)
        {
            int volume;
            lock (volumes)
                if (!volumes.TryGetValue(request["Type"] + "/" + request["UniqueId"], out volume))
                    volume = 100;
            return volume;
        }

        [Request("IDevice_SetVolume")]
        static object SetVolume(Session session, JObject request)
        {
            lock (volumes)
                volumes[request["Type"] + "/" + request["UniqueId"]] = (int)request["volume"];
            return null;
        }

        /// <summary>
        /// What each control shows; one for the engine, whichever client drives it.
        /// </summary>
        static readonly JObject controls = new JObject();

        /// <summary>
        /// Sets a part of the request's control (an entry of it when a key is given; all parts are
        /// cleared for a null part) and writes all controls to the state file.
        /// </summary>
        static object Change(JObject request, string part, string key, JToken value)
        {
            lock (controls)
            {
                string id = (string)request["CompositeIdentifier"];
                JObject control = controls[id] as JObject;
                if (control == null)
                    controls[id] = control = new JObject();
                JObject entries = part == null || key == null ? null : control[part] as JObject;
                if (part == null)
                    control.RemoveAll();
                else if (key == null)
                    control[part] = value;
                else if (entries == null)
                    control[part] = new JObject { [key] = value };
                else
                    entries[key] = value;
                if (Program.DevicesFile != null)
                    File.WriteAllText(Program.DevicesFile + ".hid.json", controls.ToString());
            }
            return null;
        }

        /// <summary>
        /// Copies the request's fields other than the control's identifier.
        /// </summary>
        static JObject Fields(JObject request)
        {
            JObject fields = (JObject)request.DeepClone();
            fields.Remove("CompositeIdentifier");
            return fields;
        }

        [Request("IHIDControl_SetLEDState")]
        static object SetLEDState(Session session, JObject request)
        {
            return Change(request, "leds", (string)request["usage"], request["on"]);
        }

        [Request("IHIDControl_SetLCDText")]
        static object SetLCDText(Session session, JObject request)
        {
            return Change(request, "lcd", (string)request["textFieldIndex"], request["textValue"]);
        }

        [Request("IHIDControl_SetPresenceLED")]
        static object SetPresenceLED(Session session, JObject request)
        {
            return Change(request, "presence", null, request["presenceState"]);
        }

        [Request("IHIDControl_SetIcons")]
        static object SetIcons(Session session, JObject request)
        {
            return Change(request, "icons", null, Fields(request));
        }

        /// <summary>
        /// Clearing the display removes its text as well.
        /// </summary>
        [Request("IHIDControl_SetDisplayControl")]
        static object SetDisplayControl(Session session, JObject request)
        {
            if ((bool?)request["clearDisplay"] == true)
                Change(request, "lcd", null, new JObject());
            return Change(request, "display", null, Fields(request));
        }

        [Request("IHIDControl_SetDisplaySetupInfo")]
        static object SetDisplaySetupInfo(Session session, JObject request)
        {
            return Change(request, "setup", null, Fields(request));
        }

        [Request("IHIDControl_ResetAll")]
        static object ResetAll(Session session, JObject request)
        {
            return Change(request, null, null, null);
        }
    }
}
