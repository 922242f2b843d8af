/*
 * Request payload naming a device by type and unique ID to read its master volume.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.DeviceMethods
{
    [RmepPayload(request = "IDevice_GetMasterVolume")]
    public struct GetMasterVolume
    {
        public DVDeviceType Type;
        public string UniqueId;
    }
}
