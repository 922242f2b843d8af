/*
 * Licensing message payloads. The requests carry a key, a proxy host and port, or an unlocking
 * code. ComputerIDReply is tagged as a reply, so it holds data coming back rather than a call
 * going out.
 */
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.LicensingMethods
{
    // ILicensing RMEP Method Calls

    [RmepPayload(request = "ILicensing_ActivateLicense")]
    public struct ActivateLicense
    {
        public string key;
    }

    [RmepPayload(request = "ILicensing_DeactivateLicense")]
    public struct DeactivateLicense
    {
        public string key;
    }

    [RmepPayload(reply = "ILicensing_ComputerID")]
    public struct ComputerIDReply
    {
        public string ComputerID;
    }

    [RmepPayload(request = "ILicensing_SetProxy")]
    public struct SetProxy
    {
        public string host;
        public int port;
    }

    [RmepPayload(request = "ILicensing_UnlockLicense")]
    public struct UnlockLicense
    {
        public string unlockingCode;
    }

}
