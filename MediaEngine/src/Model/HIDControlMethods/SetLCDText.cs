/*
 * Request payload writing textValue into the LCD text field chosen by textFieldIndex on a HID
 * device.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.HIDControlMethods
{
    [RmepPayload(request = "IHIDControl_SetLCDText")]
    public struct SetLCDText
    {
        public string CompositeIdentifier;
        public DVDisplayFieldSupportIndex textFieldIndex;
        public string textValue;
    }
}
