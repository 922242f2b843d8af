using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPRegistrationMethods
{
    /// <summary>
    /// Carries the registrar password and private key in plain strings, so do not log this payload.
    /// </summary>
    [RmepPayload(request = "ISIPRegistration_SetSIPRegistration")]
    public struct SetSIPRegistration
    {
        public string sipAOR;
        public string sipRegistrarURL;
        public string user;
        public string password;
        public int? registrationTimeout;
        public int? failedRegistrationRetryTimeout;
        public int? refreshPeriod;
        public bool? bypassProxyForRegistration;
        public bool? savePassword;
        public string privateKey;
        public string clientCertificate;
    }
}
