/*
 * Request payload naming a device by type and unique ID, with the volume to set.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.DeviceMethods
{
    [RmepPayload(request = "IDevice_SetVolume")]
    public struct SetVolume
    {
        public DVDeviceType Type;
        public string UniqueId;
        public int volume;
    }
}
