/*
 * Notification payload reporting the certificate retrieval state and reason code, plus a private
 * key and a certificate as strings.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnCertificateRetrievalState")]
    public class OnCertificateRetrievalState
    {
        public DVCertificateRetrievalState state;
        public DVCertificateRetrievalReasonCode reasonCode;
        public string privateKey;
        public string certificate;
    }
}
