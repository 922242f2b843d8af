/*
 * Request payload resetting all controls of the HID device named by CompositeIdentifier.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.HIDControlMethods
{
    [RmepPayload(request = "IHIDControl_ResetAll")]
    public struct ResetAll
    {
        public string CompositeIdentifier;
    }
}
