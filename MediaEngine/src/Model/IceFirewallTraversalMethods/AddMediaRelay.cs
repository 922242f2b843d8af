/*
 * Request payload adding a media relay: type, domain, host, UDP and TCP ports, a location flag,
 * realm, credentials, duration and IP addresses as one string.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.IceFirewallTraversalMethods
{
    [RmepPayload(request = "IIceFirewallTraversal_AddMediaRelay")]
    public struct AddMediaRelay
    {
        /// <summary>
        /// The nullable fields can be left null, which is distinct from zero or false.
        /// </summary>
        public DVMediaRelayType? mediaRelayType;
        public string domain;
        public string hostName;
        public int? UDPPort;
        public int? TCPPort;
        public bool? publicLocation;
        public string realm;
        public string username;
        public string password;
        public int? duration;
        public string IPAddressesStringValue;
    }
}
