/*
 * Request payload for obtaining a certificate from stsURI, passing host, epid, sipAOR, user name
 * and password as plain strings.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CertificateProviderMethods
{
    [RmepPayload(request = "ICertificateProvider_ObtainCertificate")]
    public struct ObtainCertificate
    {
        public string stsURI;
        public string host;
        public string epid;
        public string sipAOR;
        public string user;
        public string password;
    }
}
