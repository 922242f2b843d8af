/*
 * Request payload setting four icon flags on a HID device: call forwarding, new voicemail, speaker
 * and mute.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.HIDControlMethods
{
    [RmepPayload(request = "IHIDControl_SetIcons")]
    public struct SetIcons
    {
        public string CompositeIdentifier;
        public bool callForwarding;
        public bool newVoicemail;
        public bool speaker;
        public bool mute;
    }
}
