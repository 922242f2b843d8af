/*
 * Holds the network and SIP configuration state of one Endpoint and turns caller changes into
 * typed requests. The read-only properties are filled from inside the assembly through internal
 * setters. Each Set method wraps its arguments in a NetworkingMethods request and hands it to
 * SendRequest with optional success and error callbacks. The multi-field setters leave the local
 * properties untouched, while the single-value setters near the end store the value first. The
 * interface list is replaced wholesale on update and emptied on disconnect, and a SOCKSProxy child
 * is created with this object as its owner.
 */
using System;
using System.Collections.Generic;
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    public class Networking : RmepObject
    {
        public
        Networking(
            Endpoint owner
        )
        {
            // The list and the SOCKSProxy are created here, so NetworkInterfaces and SOCKSProxy
            // are not null on a freshly built object; the proxy receives this instance as its
            // Owner.
            this.Owner = owner;

            _networkInterfaces = new List<string>();
            this.SOCKSProxy = new SOCKSProxy(this);
        }
        
        internal void OnCreated()
        {
        }


        internal void OnRemoved()
        {
            RemoveFromGlobalRegistries();
        }

        public Endpoint Owner
        {
            get; internal set;
        }

        public DVNetworkingState State
        {
            get; internal set;
        }

        public DVNetworkingReasonCode ReasonCode
        {
            get; internal set;
        }

        public string ContactURL
        {
            get; internal set;
        }

        public string SecureContactURL
        {
            get; internal set;
        }

        /// <summary>
        /// Backing list for NetworkInterfaces. UpdateNetworkInterfaces swaps it for a new copy, and
        /// the disconnect handler clears it in place.
        /// </summary>
        private List<string> _networkInterfaces;

        public System.Collections.ObjectModel.ReadOnlyCollection<string> NetworkInterfaces
        {
            get
            {
                // AsReadOnly returns a wrapper over the current list, not a copy. A wrapper
                // obtained earlier goes empty when the disconnect handler clears the list, but it
                // keeps showing the old entries after UpdateNetworkInterfaces swaps in a new list.
                return _networkInterfaces.AsReadOnly();
            }
        }

        /// <summary>
        /// The attribute tags this as a disconnect handler with GLOBAL notification order, so the
        /// interface list is emptied when the connection goes away.
        /// </summary>
        [RmepOnDisconnectedHandler(notificationOrder = MediaEngine.RMEP.NotificationOrder.GLOBAL)]
        internal void CleanupNetworkInterfacesOnDisconnected()
        {
            _networkInterfaces.Clear();
        }
        
        internal void UpdateNetworkInterfaces(List<string> values)
        {
            // Copies the input, so later changes to the caller's list do not show up here; a null
            // argument makes the List constructor throw ArgumentNullException.
            _networkInterfaces = new List<string>(values);
        }

        public string ActiveInterface
        {
            get; internal set;
        }

        public DVNetworkingInterfaceType ActiveInterfaceType
        {
            get; internal set;
        }

        public string ActiveInterfaceMAC
        {
            get; internal set;
        }

        public string ActiveInterfaceIP
        {
            get; internal set;
        }

        public string ActiveInterfaceSubnetID
        {
            get; internal set;
        }

        public string ActiveInterfaceGatewayMAC
        {
            get; internal set;
        }

        public string ActiveInterfaceGatewayIP
        {
            get; internal set;
        }

        public string ActiveInterfaceLLDPChassisID
        {
            get; internal set;
        }

        public string ActiveInterfaceLLDPPortID
        {
            get; internal set;
        }

        public string ActiveInterfaceBSSID
        {
            get; internal set;
        }

        public string PreferredInterface
        {
            get; internal set;
        }

        public bool UseOtherInterfacesIfPreferredNotAvailable
        {
            get; internal set;
        }

        /// <summary>
        /// All parameters are optional, and null values are placed in the request unchanged. The
        /// two version-gated parameters are checked before anything is sent.
        /// </summary>
        public void SetPreferredInterface(
            string preferredInterface = null
            , bool? useOtherInterfacesIfPreferredNotAvailable = null
            , string serversForPreferredInterface = null
            , string domainForPreferredInterface = null
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            // When CheckVersion("2.1") is false, passing only preferredInterface still goes
            // through. A non-null servers or domain value throws NotSupportedException and no
            // request is sent; if both are set, the servers check fires first.
            if (!CheckVersion("2.1") && serversForPreferredInterface != null)
            {
                throw new NotSupportedException("serversForPreferredInterface is not supported in this version");
            }
            if (!CheckVersion("2.1") && domainForPreferredInterface != null)
            {
                throw new NotSupportedException("domainForPreferredInterface is not supported in this version");
            }
            // PreferredInterface and UseOtherInterfacesIfPreferredNotAvailable are not changed
            // here; they change only through their internal setters.
            SendRequest(
                new NetworkingMethods.SetPreferredInterface()
                {
                    preferredInterface = preferredInterface,
                    useOtherInterfacesIfPreferredNotAvailable = useOtherInterfacesIfPreferredNotAvailable,
                    serversForPreferredInterface = serversForPreferredInterface,
                    domainForPreferredInterface = domainForPreferredInterface,
                }
                , onSuccess
                , onError
            );
        }

        public string SIPDisplayName
        {
            get; internal set;
        }

        public int PreferredSIPPort
        {
            get; internal set;
        }

        public DVSIPTransport SIPTransport
        {
            get; internal set;
        }

        public int MaximumSIPRequestSizeForUDP
        {
            get; internal set;
        }

        /// <summary>
        /// sipTransport is an int here while SIPTransport is a DVSIPTransport, so callers pass the
        /// numeric value of the enum member. Nothing is validated before sending, and the SIP
        /// properties above stay as they are.
        /// </summary>
        public void SetSIPSettings(
            string sipDisplayName = null
            , int? sipPort = null
            , int? sipTransport = null
            , int? maximumSipRequestSizeForUDP = null
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequest(
                new NetworkingMethods.SetSIPSettings()
                {
                    sipDisplayName = sipDisplayName,
                    sipPort = sipPort,
                    sipTransport = sipTransport,
                    maximumSipRequestSizeForUDP = maximumSipRequestSizeForUDP,
                }
                , onSuccess
                , onError
            );
        }
        /// <summary>
        /// Takes the same arguments as SetSIPSettings but builds a SetSIPDefaults request. On this
        /// request type the size field is spelled maximumSIPRequestSizeForUDP rather than
        /// maximumSipRequestSizeForUDP.
        /// </summary>
        public void SetSIPDefaults(
            string sipDisplayName = null
            , int? sipPort = null
            , int? sipTransport = null
            , int? maximumSIPRequestSizeForUDP = null
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequest(
                new NetworkingMethods.SetSIPDefaults()
                {
                    sipDisplayName = sipDisplayName,
                    sipPort = sipPort,
                    sipTransport = sipTransport,
                    maximumSIPRequestSizeForUDP = maximumSIPRequestSizeForUDP,
                }
                , onSuccess
                , onError
            );
        }

        public int PreferredSecureSIPPort
        {
            get; internal set;
        }

        public DVSIPSecureTransport SecureSIPTransport
        {
            get; internal set;
        }

        public bool EnableBestEffortIncomingTLS
        {
            get; internal set;
        }

        public bool EnableBestEffortOutgoingTLS
        {
            get; internal set;
        }

        /// <summary>
        /// The transport is passed as an int while SecureSIPTransport is a DVSIPSecureTransport.
        /// Null arguments are forwarded as null, and the matching properties are left as they are.
        /// </summary>
        public void SetSecureSIPSettings(
            int? secureSIPPort = null
            , int? secureSIPTransport = null
            , bool? enableBestEffortIncomingTLS = null
            , bool? enableBestEffortOutgoingTLS = null
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequest(
                new NetworkingMethods.SetSecureSIPSettings()
                {
                    secureSIPPort = secureSIPPort,
                    secureSIPTransport = secureSIPTransport,
                    enableBestEffortIncomingTLS = enableBestEffortIncomingTLS,
                    enableBestEffortOutgoingTLS = enableBestEffortOutgoingTLS,
                }
                , onSuccess
                , onError
            );
        }
        /// <summary>
        /// Differs from SetSecureSIPSettings only in the request type it builds,
        /// SetSecureSIPDefaults; the field names and values are the same.
        /// </summary>
        public void SetSecureSIPDefaults(
            int? secureSIPPort = null
            , int? secureSIPTransport = null
            , bool? enableBestEffortIncomingTLS = null
            , bool? enableBestEffortOutgoingTLS = null
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequest(
                new NetworkingMethods.SetSecureSIPDefaults()
                {
                    secureSIPPort = secureSIPPort,
                    secureSIPTransport = secureSIPTransport,
                    enableBestEffortIncomingTLS = enableBestEffortIncomingTLS,
                    enableBestEffortOutgoingTLS = enableBestEffortOutgoingTLS,
                }
                , onSuccess
                , onError
            );
        }

        public DVSIPProxyMode SIPProxyMode
        {
            get; internal set;
        }

        public string SIPProxy
        {
            get; internal set;
        }

        public string AlternativeSIPProxy
        {
            get; internal set;
        }

        public string CurrentSIPProxy
        {
            get; internal set;
        }

        public string SIPProxyUser
        {
            get; internal set;
        }

        public string SIPProxyPassword
        {
            get; internal set;
        }

        /// <summary>
        /// Unlike the transport setters, the mode is typed as a nullable DVSIPProxyMode. The
        /// password and the savePassword flag travel in the same request, and none of the proxy
        /// properties above are updated locally.
        /// </summary>
        public void SetSIPProxy(
            DVSIPProxyMode? sipProxyMode = null
            , string sipProxy = null
            , string alternativeSipProxy = null
            , string sipProxyUser = null
            , string sipProxyPassword = null
            , bool? savePassword = null
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequest(
                new NetworkingMethods.SetSIPProxy()
                {
                    sipProxyMode = sipProxyMode,
                    sipProxy = sipProxy,
                    alternativeSipProxy = alternativeSipProxy,
                    sipProxyUser = sipProxyUser,
                    sipProxyPassword = sipProxyPassword,
                    savePassword = savePassword,
                }
                , onSuccess
                , onError
            );
        }

        public int RTPFirstPort
        {
            get; internal set;
        }

        public int RTPLastPort
        {
            get; internal set;
        }

        public int MaximumRTPPacketSize
        {
            get; internal set;
        }

        /// <summary>
        /// The TOS values are held as bytes here, whereas SetRTP and SetRTPDefaults take them as
        /// int?.
        /// </summary>
        public byte AudioTOS
        {
            get; internal set;
        }

        public byte VideoTOS
        {
            get; internal set;
        }

        public byte RtcpTOS
        {
            get; internal set;
        }

        /// <summary>
        /// No range checks happen here. A TOS argument of 300, which is beyond a byte, or a
        /// firstRTPPort above lastRTPPort, is forwarded unchanged in the request.
        /// </summary>
        public void SetRTP(
            int? firstRTPPort = null
            , int? lastRTPPort = null
            , int? maximumRTPPacketSize = null
            , int? audioTOS = null
            , int? videoTOS = null
            , int? rtcpTOS = null
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequest(
                new NetworkingMethods.SetRTP()
                {
                    firstRTPPort = firstRTPPort,
                    lastRTPPort = lastRTPPort,
                    maximumRTPPacketSize = maximumRTPPacketSize,
                    audioTOS = audioTOS,
                    videoTOS = videoTOS,
                    rtcpTOS = rtcpTOS,
                }
                , onSuccess
                , onError
            );
        }
        /// <summary>
        /// Builds a SetRTPDefaults request with the same fields and the same lack of checks as
        /// SetRTP.
        /// </summary>
        public void SetRTPDefaults(
            int? firstRTPPort = null
            , int? lastRTPPort = null
            , int? maximumRTPPacketSize = null
            , int? audioTOS = null
            , int? videoTOS = null
            , int? rtcpTOS = null
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequest(
                new NetworkingMethods.SetRTPDefaults()
                {
                    firstRTPPort = firstRTPPort,
                    lastRTPPort = lastRTPPort,
                    maximumRTPPacketSize = maximumRTPPacketSize,
                    audioTOS = audioTOS,
                    videoTOS = videoTOS,
                    rtcpTOS = rtcpTOS,
                }
                , onSuccess
                , onError
            );
        }

        public string SIPUserAgent
        {
            get; internal set;
        }

        /// <summary>
        /// A null sipUserAgent is forwarded as null, and SIPUserAgent itself is not changed here.
        /// </summary>
        public void SetSIPUserAgent(
            string sipUserAgent = null
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequest(
                new NetworkingMethods.SetSIPUserAgent()
                {
                    sipUserAgent = sipUserAgent,
                }
                , onSuccess
                , onError
            );
        }

        public bool EnablePeltaNoDualVideo
        {
            get; internal set;
        }

        public bool FavorPrimaryVideo
        {
            get; internal set;
        }

        /// <summary>
        /// Both flags are nullable, so one can be set while the other is left null in the same
        /// request.
        /// </summary>
        public void SetDualVideo(
            bool? enablePeltaNoDualVideo = null
            , bool? favorPrimaryVideo = null
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequest(
                new NetworkingMethods.SetDualVideo()
                {
                    enablePeltaNoDualVideo = enablePeltaNoDualVideo,
                    favorPrimaryVideo = favorPrimaryVideo,
                }
                , onSuccess
                , onError
            );
        }


        /// <summary>
        /// The single-value settings from here on share one pattern: the Set method writes the
        /// backing field first and then sends the request. The getter therefore reports the
        /// requested value even if onError later fires.
        /// </summary>
        private DVSIPCompatibilityMode _SIPCompatibilityMode;

        public DVSIPCompatibilityMode SIPCompatibilityMode
        {
            get { return _SIPCompatibilityMode; }
            internal set { _SIPCompatibilityMode = value; }
        }

        public void SetSIPCompatibilityMode(
            DVSIPCompatibilityMode value
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            // Storing before sending means a later write through the internal setter is the only
            // thing that replaces this optimistic value.
            _SIPCompatibilityMode = value;
            SendRequest(
                new NetworkingMethods.SetSIPCompatibilityMode()
                {
                    SIPCompatibilityMode = value,
                }
                , onSuccess
                , onError
            );
        }


        private DVMediaEncryptionPolicy _mediaEncryptionPolicy;

        public DVMediaEncryptionPolicy MediaEncryptionPolicy
        {
            get { return _mediaEncryptionPolicy; }
            internal set { _mediaEncryptionPolicy = value; }
        }

        public void SetMediaEncryptionPolicy(
            DVMediaEncryptionPolicy value
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            // Uses the same store-then-send order as SetSIPCompatibilityMode.
            _mediaEncryptionPolicy = value;
            SendRequest(
                new NetworkingMethods.SetMediaEncryptionPolicy()
                {
                    MediaEncryptionPolicy = value,
                }
                , onSuccess
                , onError
            );
        }


        private bool _traceRouteProperty;

        public bool TraceRouteProperty
        {
            get { return _traceRouteProperty; }
            internal set { _traceRouteProperty = value; }
        }

        public void SetTraceRouteProperty(
            bool value
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            // Uses the same store-then-send order, so TraceRouteProperty changes at once whatever
            // the request's outcome.
            _traceRouteProperty = value;
            SendRequest(
                new NetworkingMethods.SetTraceRouteProperty()
                {
                    TraceRouteProperty = value,
                }
                , onSuccess
                , onError
            );
        }

        /// <summary>
        /// Created in the constructor with this object as its owner; the internal setter lets code
        /// in the assembly replace it.
        /// </summary>
        public SOCKSProxy SOCKSProxy
        {
            get; internal set;
        }

    }
}
