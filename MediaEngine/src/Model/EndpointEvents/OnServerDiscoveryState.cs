/*
 * Notification payload for server discovery: state and reason code, plus internal and external SIP
 * server names, each with a matching certificate service URL.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnServerDiscoveryState")]
    public class OnServerDiscoveryState
    {
        public DVServerDiscoveryState state;
        public DVServerDiscoveryReasonCode reasonCode;
        public string internalSIPServer;
        public string internalCertServiceUrl;
        public string externalSIPServer;
        public string externalCertServiceUrl;
    }
}
