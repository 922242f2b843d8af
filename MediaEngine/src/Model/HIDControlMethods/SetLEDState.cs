/*
 * Request payload turning one LED, picked by an integer usage, on or off on a HID device.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.HIDControlMethods
{
    [RmepPayload(request = "IHIDControl_SetLEDState")]
    public struct SetLEDState
    {
        public string CompositeIdentifier;
        public int usage;
        public bool on;
    }
}
