/*
 * Notification payload describing the networking state. It holds the new state and reason code,
 * the contact URLs and current SIP proxy, the list of interfaces, and details of the single active
 * interface.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnNetworkingState")]
    public class OnNetworkingState
    {
        public DVNetworkingState newState;
        public DVNetworkingReasonCode newReasonCode;

        public string contactURL;
        public string secureContactURL;
        public string currentSIPProxy;

        /// <summary>
        /// Names of every reported interface, kept apart from the one active interface named below.
        /// </summary>
        public List<string> networkInterfaces;

        public string activeInterface;
        public DVNetworkingInterfaceType activeInterfaceType;

        /// <summary>
        /// Address details of the active interface, each carried as a plain string.
        /// </summary>
        public string activeInterfaceMAC;
        public string activeInterfaceIP;
        public string activeInterfaceSubnetID;

        // wired
        public string activeInterfaceGatewayMAC;
        public string activeInterfaceGatewayIP;

        public string activeInterfaceLLDPChassisID;
        public string activeInterfaceLLDPPortID;

        // wireless
        public string activeInterfaceBSSID;
    }
}
