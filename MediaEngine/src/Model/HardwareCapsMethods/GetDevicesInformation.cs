using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.HardwareCapsMethods
{
    /// <summary>
    /// Device information comes back as one string in GetDevicesInformationReply.
    /// </summary>
    [RmepPayload(request = "IHardwareCaps_GetDevicesInformation")]
    public struct GetDevicesInformation
    {
    }
}
