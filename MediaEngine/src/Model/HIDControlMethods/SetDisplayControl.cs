/*
 * Request payload for the HID device named by CompositeIdentifier, choosing a screen and setting
 * backlight, clear and enable flags on it.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.HIDControlMethods
{
    [RmepPayload(request = "IHIDControl_SetDisplayControl")]
    public struct SetDisplayControl
    {
        public string CompositeIdentifier;
        public DVDisplayControlScreenSelect screenSelect;
        public bool backlight;
        public bool clearDisplay;
        public bool enableDisplay;
    }
}
