using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.LicensingMethods
{
    /// <summary>
    /// The computer ID comes back in ComputerIDReply.
    /// </summary>
    [RmepPayload(request = "ILicensing_ComputerID")]
    public struct ComputerID
    {
    }
}
