/*
 * Request payload naming a device by type and unique ID and giving it an integer priority.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.DeviceMethods
{
    [RmepPayload(request = "IDevice_SetPriority")]
    public struct SetPriority
    {
        public DVDeviceType Type;
        public string UniqueId;
        public int Priority;
    }
}
