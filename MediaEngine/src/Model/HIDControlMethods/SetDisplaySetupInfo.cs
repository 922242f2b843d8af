/*
 * Request payload sending display setup info to a HID device: a language ID and major and minor
 * integers.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.HIDControlMethods
{
    [RmepPayload(request = "IHIDControl_SetDisplaySetupInfo")]
    public struct SetDisplaySetupInfo
    {
        public string CompositeIdentifier;
        public int LanguageID;
        public int Major;
        public int minor;
    }
}
