/*
 * Request payload setting a HID device's presence LED to the given display presence state.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.HIDControlMethods
{
    [RmepPayload(request = "IHIDControl_SetPresenceLED")]
    public struct SetPresenceLED
    {
        public string CompositeIdentifier;
        public DVDeviceDisplayPresence presenceState;
    }
}
