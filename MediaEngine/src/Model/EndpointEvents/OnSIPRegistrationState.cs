/*
 * Notification payload for SIP registration: new state, reason code, the numeric SIP response
 * code, a certificate and an STS URI string.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnSIPRegistrationState")]
    public class OnSIPRegistrationState
    {
        public DVSIPRegistrationState newState;
        public DVSIPRegistrationReasonCode reasonCode;
        public int SIPResponseCode;
        public Certificate certificate;

        public string stsURI;
    }
}
