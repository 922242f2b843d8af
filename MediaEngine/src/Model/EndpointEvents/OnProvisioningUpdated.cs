/*
 * Declares two notification payloads. One is a provisioning update with six feature flags, a CPS
 * URI string and call routing XML; the other carries call routing XML alone.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnProvisioningUpdated")]
    public class OnProvisioningUpdated
    {
        public bool telephonyEnabled;
        public bool isAudioVideoEnabled;
        public bool callParkEnabled;
        public bool callTransferEnabled;
        public bool callForwardingEnabled;
        public bool simultaneousRingEnabled;
        public string cpsUriString;
        public string callRoutingXML;
    }
}

namespace MediaEngine.Model.EndpointEvents
{
    /// <summary>
    /// Carries only callRoutingXML, a field that OnProvisioningUpdated also includes.
    /// </summary>
    [RmepPayload(notify = "IEndpointEvents_OnCallRoutingXMLUpdated")]
    public class OnCallRoutingXMLUpdated
    {
        public string callRoutingXML;
    }
}
