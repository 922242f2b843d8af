/*
 * Notification payload for a HID event: a composite identifier, a numeric usage and an on/off
 * flag.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnHIDEvent")]
    public class OnHIDEvent
    {
        public string compositeIdentifier;
        public int usage;
        public bool on;
    }
}
