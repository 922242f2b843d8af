/*
 * Reply to IHardwareCaps_GetDevicesInformation holding the device information as one string.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.HardwareCapsMethods
{
    [RmepPayload(reply = "IHardwareCaps_GetDevicesInformation")]
    public struct GetDevicesInformationReply
    {
        public string GetDevicesInformation;
    }
}
