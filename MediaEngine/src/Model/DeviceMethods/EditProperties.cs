/*
 * Request payload naming a device by type and unique ID, plus a parent window given as an int.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.DeviceMethods
{
    [RmepPayload(request = "IDevice_EditProperties")]
    public struct EditProperties
    {
        public DVDeviceType Type;
        public string UniqueId;
        public int parentWindow;
    }
}
