/*
 * Maintains a local mirror of one media-engine endpoint and acts as its gateway in both
 * directions. The constructor builds one child model object per area (calls, networking, media,
 * conferences, certificates and more), each handed this endpoint as its parent. Outgoing requests
 * such as SetAcceptSignalingOnlyCalls and Test fill in a request object and pass it to SendRequest
 * with optional success and error callbacks. Incoming notifications arrive at the attributed
 * internal handlers, which copy the payload onto the matching child object first and then raise a
 * public event. Subscribers can therefore read the child objects from inside their callbacks and
 * see the values just delivered.
 */
using MediaEngine.RMEP;
using MediaEngine.Model.EndpointMethods;
using MediaEngine.Model.EndpointEvents;
using System;
using System.Linq;

namespace MediaEngine.Model
{
    /// <summary>
    /// Root of the model tree for one endpoint: it owns the child objects, turns method calls into
    /// requests, and turns notifications into state changes plus events.
    /// </summary>
    public class Endpoint : RmepObject
    {
        /// <summary>
        /// Backing store for AcceptSignalingOnlyCalls, written both by the public setter method and
        /// by the internal property setter.
        /// </summary>
        private bool _acceptSignalingOnlyCalls;

        /// <summary>
        /// Creates every child model object eagerly and passes each one this endpoint, so none of
        /// the child properties is null after construction. InstanceUUID and EPID are not assigned
        /// here and stay null until code with internal access sets them.
        /// </summary>
        public Endpoint(MediaEngineLibrary owner)
        {
            // Owner is set first, before any child object is constructed with this endpoint as its
            // parent.
            Owner = owner;
            IceFirewallTraversal = new IceFirewallTraversal(this);
            SIPRegistration = new SIPRegistration(this);
            Calls = new Calls(this);
            SIPCalls = new SIPCalls(this);
            MediaCalls =new MediaCalls(this);
            Networking = new Networking(this);
            MediaControls = new MediaControls(this);
            CallLog = new CallLog(this);
            CodecSettings = new CodecSettings(this);
            CSTASessions = new CSTASessions(this);

            // The debug and test children are constructed alongside the regular ones, so they
            // exist on every endpoint instance.
            DebugMediaControls = new DebugMediaControls(this);

            ConferenceServices = new ConferenceServices(this);
            Conferences = new Conferences(this);

            MicrosoftUCExtensions = new MicrosoftUCExtensions(this);
            CertificateProvider = new CertificateProvider(this);
            ServerDiscoveryProvider = new ServerDiscoveryProvider(this);

            MediaSourceManager = new MediaSourceManager(this);
            MediaPlaybackManager = new MediaPlaybackManager(this);

            Testing = new Testing(this);
        }

        internal void OnCreated()
        {

        }

        /// <summary>
        /// Removal hands cleanup to the inherited RemoveFromGlobalRegistries.
        /// </summary>
        internal void OnRemoved()
        {
            RemoveFromGlobalRegistries();
        }

        /// <summary>
        /// The library instance that created this endpoint. Its setter is internal, so code outside
        /// the assembly can only read it.
        /// </summary>
        public MediaEngineLibrary Owner { get; internal set; }

        public IceFirewallTraversal IceFirewallTraversal { get; internal set; }

        public SIPRegistration SIPRegistration { get; internal set; }

        /// <summary>
        /// Read-side view of the flag. The internal setter only changes the local field and sends
        /// nothing, unlike SetAcceptSignalingOnlyCalls.
        /// </summary>
        public bool AcceptSignalingOnlyCalls { get { return _acceptSignalingOnlyCalls; } internal set { _acceptSignalingOnlyCalls = value; } }
        /// <summary>
        /// Updates the local flag and sends a SetAcceptSignalingOnlyCalls request carrying the same
        /// value. The callbacks are optional and default to null.
        /// </summary>
        public void SetAcceptSignalingOnlyCalls(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // The field is written before the request is sent, so the getter reports the requested
            // value at once. Nothing in this method ties the field to the outcome of the request.
            _acceptSignalingOnlyCalls = value;
            // The request object carries only the boolean; the value is copied into it before
            // sending.
            SetAcceptSignalingOnlyCalls d = new SetAcceptSignalingOnlyCalls();
            d.AcceptSignalingOnlyCalls = value;
            // SendRequest comes from the base class; onSuccess and onError are handed to it
            // unchanged.
            SendRequest(d, onSuccess, onError);
        }

        public Calls Calls { get; internal set; }

        public SIPCalls SIPCalls { get; internal set; }

        public MediaCalls MediaCalls { get; internal set; }

        public Networking Networking { get; internal set; }

        public MediaControls MediaControls { get; internal set; }

        public CallLog CallLog { get; internal set; }

        public CodecSettings CodecSettings { get; internal set; }

        public CSTASessions CSTASessions { get; internal set; }

        /// <summary>
        /// Not set in the constructor, so it is null until code with internal access assigns it.
        /// </summary>
        public string InstanceUUID { get; internal set; }

        public DebugMediaControls DebugMediaControls { get; internal set; }

        public ConferenceServices ConferenceServices { get; internal set; }

        public Conferences Conferences { get; internal set; }

        public MicrosoftUCExtensions MicrosoftUCExtensions { get; internal set; }

        public CertificateProvider CertificateProvider { get; internal set; }

        public ServerDiscoveryProvider ServerDiscoveryProvider { get; internal set; }

        public MediaSourceManager MediaSourceManager { get; internal set; }

        public MediaPlaybackManager MediaPlaybackManager { get; internal set; }

        public Testing Testing { get; internal set; }

        /// <summary>
        /// Sends a Test request built from the two caller-supplied strings. Nothing on this
        /// endpoint is updated locally; any outcome arrives through the callbacks.
        /// </summary>
        public void Test(string testID, string testArgs, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            Test d = new Test();
            d.testID = testID;
            d.testArgs = testArgs;
            SendRequest(d, onSuccess, onError);
        }
        /// <summary>
        /// Like InstanceUUID, left null by the constructor and only assignable from inside the
        /// assembly.
        /// </summary>
        public string EPID { get; internal set; }
        /// <summary>
        /// Signature of the public networking event. It carries only the state, reason code,
        /// contact URLs and current proxy. Interface details reach subscribers through the
        /// Networking object, not through the arguments.
        /// </summary>
        public delegate void OnNetworkingStateHandler(DVNetworkingState newState, DVNetworkingReasonCode newReasonCode, string contactURL, string secureContactURL, string currentSIPProxy);

        /// <summary>
        /// Private backing delegate. The public event below wraps it with explicit accessors, and
        /// the handler raises it after a null check. The same pairing repeats for every event in
        /// this class.
        /// </summary>
        private event OnNetworkingStateHandler _onNetworkingState;
        /// <summary>
        /// Plain add/remove forwarding with no version check, unlike the OnTestEvent accessors
        /// further down.
        /// </summary>
        public event OnNetworkingStateHandler OnNetworkingState
        {
            add { _onNetworkingState += value; }
            remove { _onNetworkingState -= value; }
        }

        /// <summary>
        /// The attribute ties this method to the OnNetworkingState notification type, so the
        /// notification passed in is expected to be of that type.
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(OnNetworkingState))]
        internal bool OnNetworkingStateInternalHandler(object notification)
        {
            // Direct cast: a notification of any other type would throw InvalidCastException here,
            // before any state changes.
            OnNetworkingState d = (OnNetworkingState)notification;

            // Every networking field in the payload is copied onto Networking before the event
            // fires. A handler reading Networking.ActiveInterfaceIP, for example, therefore sees
            // the value from this same notification.
            Networking.State = d.newState;
            Networking.ReasonCode = d.newReasonCode;
            Networking.ContactURL = d.contactURL;
            Networking.SecureContactURL = d.secureContactURL;
            Networking.CurrentSIPProxy = d.currentSIPProxy;
            // The interface list goes through UpdateNetworkInterfaces rather than a plain
            // assignment, so the Networking object controls how its collection is replaced.
            Networking.UpdateNetworkInterfaces(d.networkInterfaces);
            Networking.ActiveInterface = d.activeInterface;
            Networking.ActiveInterfaceType = d.activeInterfaceType;
            Networking.ActiveInterfaceMAC = d.activeInterfaceMAC;
            Networking.ActiveInterfaceIP = d.activeInterfaceIP;
            Networking.ActiveInterfaceSubnetID = d.activeInterfaceSubnetID;
            Networking.ActiveInterfaceGatewayMAC = d.activeInterfaceGatewayMAC;
            Networking.ActiveInterfaceGatewayIP = d.activeInterfaceGatewayIP;
            Networking.ActiveInterfaceLLDPChassisID = d.activeInterfaceLLDPChassisID;
            Networking.ActiveInterfaceLLDPPortID = d.activeInterfaceLLDPPortID;
            Networking.ActiveInterfaceBSSID = d.activeInterfaceBSSID;
            // Raised only when at least one subscriber exists. The handler returns true whether or
            // not anyone listened, and every handler in this class does the same.
            if (_onNetworkingState != null) _onNetworkingState(d.newState, d.newReasonCode, d.contactURL, d.secureContactURL, d.currentSIPProxy);
            return true;
        }
        /// <summary>
        /// The certificate argument is the object from the notification itself, not the copy stored
        /// on SIPRegistration.
        /// </summary>
        public delegate void OnSIPRegistrationStateHandler(DVSIPRegistrationState newState, DVSIPRegistrationReasonCode reasonCode, int SIPResponseCode, Certificate certificate, string stsURI);

        private event OnSIPRegistrationStateHandler _onSIPRegistrationState;
        public event OnSIPRegistrationStateHandler OnSIPRegistrationState
        {
            add { _onSIPRegistrationState += value; }
            remove { _onSIPRegistrationState -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnSIPRegistrationState))]
        internal bool OnSIPRegistrationStateInternalHandler(object notification)
        {
            // State, reason code and SIP response code are always overwritten. The server
            // certificate is only replaced when the payload includes one.
            OnSIPRegistrationState d = (OnSIPRegistrationState)notification;

            SIPRegistration.State = d.newState;
            SIPRegistration.ReasonCode = d.reasonCode;
            SIPRegistration.SIPResponseCode = d.SIPResponseCode;
            // When the notification has no certificate, the block is skipped and
            // SIPRegistration.ServerCertificate keeps whatever value it had before.
            if (d.certificate != null)
            {
                // A new Certificate is filled field by field from the payload, so the stored
                // object is a separate instance from d.certificate.
                Certificate t_certificate_1 = new Certificate();
                t_certificate_1.Subject = d.certificate.Subject;
                t_certificate_1.Issuer = d.certificate.Issuer;
                t_certificate_1.Serial = d.certificate.Serial;
                t_certificate_1.ValidFrom = d.certificate.ValidFrom;
                t_certificate_1.ValidUntil = d.certificate.ValidUntil;
                t_certificate_1.Thumbprint = d.certificate.Thumbprint;
                t_certificate_1.RootCertificate = d.certificate.RootCertificate;
                t_certificate_1.X509 = d.certificate.X509;
                SIPRegistration.ServerCertificate = t_certificate_1;
            }
            // The security token service URI is assigned unconditionally, so a null in the payload
            // clears any earlier value.
            SIPRegistration.MSSecurityTokenServiceURI = d.stsURI;
            // Subscribers get d.certificate, which may be null even when
            // SIPRegistration.ServerCertificate still holds an older copy.
            if (_onSIPRegistrationState != null) _onSIPRegistrationState(d.newState, d.reasonCode, d.SIPResponseCode, d.certificate, d.stsURI);
            return true;
        }
        /// <summary>
        /// Event signature for certificate retrieval. The private key and certificate are passed as
        /// strings, exactly as they appear in the notification.
        /// </summary>
        public delegate void OnCertificateRetrievalStateHandler(DVCertificateRetrievalState state, DVCertificateRetrievalReasonCode reasonCode, string privateKey, string certificate);

        private event OnCertificateRetrievalStateHandler _onCertificateRetrievalState;
        public event OnCertificateRetrievalStateHandler OnCertificateRetrievalState
        {
            add { _onCertificateRetrievalState += value; }
            remove { _onCertificateRetrievalState -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnCertificateRetrievalState))]
        internal bool OnCertificateRetrievalStateInternalHandler(object notification)
        {
            OnCertificateRetrievalState d = (OnCertificateRetrievalState)notification;

            // All four fields are mirrored onto CertificateProvider, overwriting the previous
            // values even when they are null, and then the same values are forwarded.
            CertificateProvider.State = d.state;
            CertificateProvider.ReasonCode = d.reasonCode;
            CertificateProvider.PrivateKey = d.privateKey;
            CertificateProvider.Certificate = d.certificate;
            if (_onCertificateRetrievalState != null) _onCertificateRetrievalState(d.state, d.reasonCode, d.privateKey, d.certificate);
            return true;
        }
        /// <summary>
        /// Carries both the internal and external SIP server and certificate service URLs found by
        /// discovery.
        /// </summary>
        public delegate void OnServerDiscoveryStateHandler(DVServerDiscoveryState state, DVServerDiscoveryReasonCode reasonCode, string internalSIPServer, string internalCertServiceUrl, string externalSIPServer, string externalCertServiceUrl);

        private event OnServerDiscoveryStateHandler _onServerDiscoveryState;
        public event OnServerDiscoveryStateHandler OnServerDiscoveryState
        {
            add { _onServerDiscoveryState += value; }
            remove { _onServerDiscoveryState -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnServerDiscoveryState))]
        internal bool OnServerDiscoveryStateInternalHandler(object notification)
        {
            // The discovered servers are stored on ServerDiscoveryProvider before subscribers run,
            // so they can read either the arguments or the provider.
            OnServerDiscoveryState d = (OnServerDiscoveryState)notification;

            ServerDiscoveryProvider.State = d.state;
            ServerDiscoveryProvider.ReasonCode = d.reasonCode;
            ServerDiscoveryProvider.InternalSIPServer = d.internalSIPServer;
            ServerDiscoveryProvider.InternalCertServiceUrl = d.internalCertServiceUrl;
            ServerDiscoveryProvider.ExternalSIPServer = d.externalSIPServer;
            ServerDiscoveryProvider.ExternalCertServiceUrl = d.externalCertServiceUrl;
            // Argument order matches the delegate: state, reason, then internal SIP server,
            // internal cert URL, external SIP server, external cert URL.
            if (_onServerDiscoveryState != null) _onServerDiscoveryState(d.state, d.reasonCode, d.internalSIPServer, d.internalCertServiceUrl, d.externalSIPServer, d.externalCertServiceUrl);
            return true;
        }
        /// <summary>
        /// Parameterless event: subscribers must read the refreshed device lists from
        /// MediaControls.
        /// </summary>
        public delegate void OnDeviceAvailabilityChangedHandler();

        private event OnDeviceAvailabilityChangedHandler _onDeviceAvailabilityChanged;
        public event OnDeviceAvailabilityChangedHandler OnDeviceAvailabilityChanged
        {
            add { _onDeviceAvailabilityChanged += value; }
            remove { _onDeviceAvailabilityChanged -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnDeviceAvailabilityChanged))]
        internal bool OnDeviceAvailabilityChangedInternalHandler(object notification)
        {
            OnDeviceAvailabilityChanged d = (OnDeviceAvailabilityChanged)notification;

            // Each list in the payload is passed to its own Update method on MediaControls, which
            // decides how the stored collection is refreshed.
            MediaControls.UpdateAvailableVideoInputDevices(d.availableVideoInputDevices);
            MediaControls.UpdateAvailableAudioInputDevices(d.availableAudioInputDevices);
            MediaControls.UpdateAvailableAudioOutputDevices(d.availableAudioOutputDevices);
            MediaControls.UpdateAvailableAudioRingingDevices(d.availableAudioRingingDevices);
            // The prioritized lists are refreshed separately from the available lists, so both
            // views of each device class change in the same notification.
            MediaControls.UpdatePrioritizedVideoInputDevices(d.prioritizedVideoInputDevices);
            MediaControls.UpdatePrioritizedAudioInputDevices(d.prioritizedAudioInputDevices);
            MediaControls.UpdatePrioritizedAudioOutputDevices(d.prioritizedAudioOutputDevices);
            MediaControls.UpdatePrioritizedAudioRingingDevices(d.prioritizedAudioRingingDevices);
            // HID controls are refreshed last, still before the event fires.
            MediaControls.UpdateAvailableHIDControls(d.availableHIDControls);
            // Fires only after all nine lists have been updated, so no subscriber observes a
            // half-updated set.
            if (_onDeviceAvailabilityChanged != null) _onDeviceAvailabilityChanged();
            return true;
        }
        /// <summary>
        /// Parameterless as well; the active devices are read from MediaControls after this handler
        /// has stored them.
        /// </summary>
        public delegate void OnDeviceSelectionChangedHandler();

        private event OnDeviceSelectionChangedHandler _onDeviceSelectionChanged;
        public event OnDeviceSelectionChangedHandler OnDeviceSelectionChanged
        {
            add { _onDeviceSelectionChanged += value; }
            remove { _onDeviceSelectionChanged -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnDeviceSelectionChanged))]
        internal bool OnDeviceSelectionChangedInternalHandler(object notification)
        {
            OnDeviceSelectionChanged d = (OnDeviceSelectionChanged)notification;

            // Each of the four active-device slots is handled independently. A null entry in the
            // payload leaves the matching MediaControls property unchanged instead of clearing it.
            if (d.activeVideoInput != null)
            {
                // A new Device owned by MediaControls is built and filled field by field from the
                // payload, so the stored object is separate from the notification's object.
                Device t_device_1 = new Device(MediaControls);
                t_device_1.Type = d.activeVideoInput.Type;
                t_device_1.UniqueId = d.activeVideoInput.UniqueId;
                t_device_1.Name = d.activeVideoInput.Name;
                t_device_1.IsAvailable = d.activeVideoInput.IsAvailable;
                t_device_1.IsDefaultDevice = d.activeVideoInput.IsDefaultDevice;
                t_device_1.IsDefaultCommunicationsDevice = d.activeVideoInput.IsDefaultCommunicationsDevice;
                t_device_1.DriverVersion = d.activeVideoInput.DriverVersion;
                t_device_1.Priority = d.activeVideoInput.Priority;
                t_device_1.CompositeIdentifier = d.activeVideoInput.CompositeIdentifier;
                t_device_1.CompositeDeviceName = d.activeVideoInput.CompositeDeviceName;
                t_device_1.UVCVersion = d.activeVideoInput.UVCVersion;
                // Replaces the active video input with the freshly built Device. Any reference a
                // caller kept to the previous Device is not updated.
                MediaControls.ActiveVideoInput = t_device_1;
            }
            // Same copy pattern for audio input. If, say, only activeAudioOutput is present, just
            // ActiveAudioOutput changes and the other three keep their earlier values.
            if (d.activeAudioInput != null)
            {
                Device t_device_2 = new Device(MediaControls);
                t_device_2.Type = d.activeAudioInput.Type;
                t_device_2.UniqueId = d.activeAudioInput.UniqueId;
                t_device_2.Name = d.activeAudioInput.Name;
                t_device_2.IsAvailable = d.activeAudioInput.IsAvailable;
                t_device_2.IsDefaultDevice = d.activeAudioInput.IsDefaultDevice;
                t_device_2.IsDefaultCommunicationsDevice = d.activeAudioInput.IsDefaultCommunicationsDevice;
                t_device_2.DriverVersion = d.activeAudioInput.DriverVersion;
                t_device_2.Priority = d.activeAudioInput.Priority;
                t_device_2.CompositeIdentifier = d.activeAudioInput.CompositeIdentifier;
                t_device_2.CompositeDeviceName = d.activeAudioInput.CompositeDeviceName;
                t_device_2.UVCVersion = d.activeAudioInput.UVCVersion;
                MediaControls.ActiveAudioInput = t_device_2;
            }
            // Same copy pattern for the audio output slot.
            if (d.activeAudioOutput != null)
            {
                Device t_device_3 = new Device(MediaControls);
                t_device_3.Type = d.activeAudioOutput.Type;
                t_device_3.UniqueId = d.activeAudioOutput.UniqueId;
                t_device_3.Name = d.activeAudioOutput.Name;
                t_device_3.IsAvailable = d.activeAudioOutput.IsAvailable;
                t_device_3.IsDefaultDevice = d.activeAudioOutput.IsDefaultDevice;
                t_device_3.IsDefaultCommunicationsDevice = d.activeAudioOutput.IsDefaultCommunicationsDevice;
                t_device_3.DriverVersion = d.activeAudioOutput.DriverVersion;
                t_device_3.Priority = d.activeAudioOutput.Priority;
                t_device_3.CompositeIdentifier = d.activeAudioOutput.CompositeIdentifier;
                t_device_3.CompositeDeviceName = d.activeAudioOutput.CompositeDeviceName;
                t_device_3.UVCVersion = d.activeAudioOutput.UVCVersion;
                MediaControls.ActiveAudioOutput = t_device_3;
            }
            // Same copy pattern for the ringing device slot.
            if (d.activeRingingDevice != null)
            {
                Device t_device_4 = new Device(MediaControls);
                t_device_4.Type = d.activeRingingDevice.Type;
                t_device_4.UniqueId = d.activeRingingDevice.UniqueId;
                t_device_4.Name = d.activeRingingDevice.Name;
                t_device_4.IsAvailable = d.activeRingingDevice.IsAvailable;
                t_device_4.IsDefaultDevice = d.activeRingingDevice.IsDefaultDevice;
                t_device_4.IsDefaultCommunicationsDevice = d.activeRingingDevice.IsDefaultCommunicationsDevice;
                t_device_4.DriverVersion = d.activeRingingDevice.DriverVersion;
                t_device_4.Priority = d.activeRingingDevice.Priority;
                t_device_4.CompositeIdentifier = d.activeRingingDevice.CompositeIdentifier;
                t_device_4.CompositeDeviceName = d.activeRingingDevice.CompositeDeviceName;
                t_device_4.UVCVersion = d.activeRingingDevice.UVCVersion;
                MediaControls.ActiveRingingDevice = t_device_4;
            }
            // Raised once after all present slots are copied, not once per device.
            if (_onDeviceSelectionChanged != null) _onDeviceSelectionChanged();
            return true;
        }
        /// <summary>
        /// The volume is passed as a raw int from the notification. No range is enforced anywhere
        /// in this class.
        /// </summary>
        public delegate void OnAudioInputVolumeChangedHandler(int newVal);

        private event OnAudioInputVolumeChangedHandler _onAudioInputVolumeChanged;
        public event OnAudioInputVolumeChangedHandler OnAudioInputVolumeChanged
        {
            add { _onAudioInputVolumeChanged += value; }
            remove { _onAudioInputVolumeChanged -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnAudioInputVolumeChanged))]
        internal bool OnAudioInputVolumeChangedInternalHandler(object notification)
        {
            OnAudioInputVolumeChanged d = (OnAudioInputVolumeChanged)notification;

            // The stored volume is updated before the event, so MediaControls.AudioInputVolume
            // equals newVal inside subscribers.
            MediaControls.AudioInputVolume = d.newVal;
            if (_onAudioInputVolumeChanged != null) _onAudioInputVolumeChanged(d.newVal);
            return true;
        }
        /// <summary>
        /// Output volume follows the same store-then-forward pattern as input volume.
        /// </summary>
        public delegate void OnAudioOutputVolumeChangedHandler(int newVal);

        private event OnAudioOutputVolumeChangedHandler _onAudioOutputVolumeChanged;
        public event OnAudioOutputVolumeChangedHandler OnAudioOutputVolumeChanged
        {
            add { _onAudioOutputVolumeChanged += value; }
            remove { _onAudioOutputVolumeChanged -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnAudioOutputVolumeChanged))]
        internal bool OnAudioOutputVolumeChangedInternalHandler(object notification)
        {
            OnAudioOutputVolumeChanged d = (OnAudioOutputVolumeChanged)notification;

            // Written to MediaControls before subscribers are called.
            MediaControls.AudioOutputVolume = d.newVal;
            if (_onAudioOutputVolumeChanged != null) _onAudioOutputVolumeChanged(d.newVal);
            return true;
        }
        /// <summary>
        /// Ringing volume uses the same store-then-forward pattern.
        /// </summary>
        public delegate void OnRingingVolumeChangedHandler(int newVal);

        private event OnRingingVolumeChangedHandler _onRingingVolumeChanged;
        public event OnRingingVolumeChangedHandler OnRingingVolumeChanged
        {
            add { _onRingingVolumeChanged += value; }
            remove { _onRingingVolumeChanged -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnRingingVolumeChanged))]
        internal bool OnRingingVolumeChangedInternalHandler(object notification)
        {
            OnRingingVolumeChanged d = (OnRingingVolumeChanged)notification;

            // Written to MediaControls before subscribers are called.
            MediaControls.RingingVolume = d.newVal;
            if (_onRingingVolumeChanged != null) _onRingingVolumeChanged(d.newVal);
            return true;
        }
        /// <summary>
        /// Off-hook carries a dial string. This endpoint stores nothing for it, so the event
        /// argument is the only place the value appears.
        /// </summary>
        public delegate void OnOffHookHandler(string dialString);

        private event OnOffHookHandler _onOffHook;
        public event OnOffHookHandler OnOffHook
        {
            add { _onOffHook += value; }
            remove { _onOffHook -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnOffHook))]
        internal bool OnOffHookInternalHandler(object notification)
        {
            OnOffHook d = (OnOffHook)notification;

            // Forward-only: no model object is touched.
            if (_onOffHook != null) _onOffHook(d.dialString);
            return true;
        }
        /// <summary>
        /// The mute flag is only forwarded. No property in this class records it, so late
        /// subscribers cannot query the last value here.
        /// </summary>
        public delegate void OnAudioMuteHandler(bool muted);

        private event OnAudioMuteHandler _onAudioMute;
        public event OnAudioMuteHandler OnAudioMute
        {
            add { _onAudioMute += value; }
            remove { _onAudioMute -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnAudioMute))]
        internal bool OnAudioMuteInternalHandler(object notification)
        {
            OnAudioMute d = (OnAudioMute)notification;

            // Forward-only, like OnOffHook.
            if (_onAudioMute != null) _onAudioMute(d.muted);
            return true;
        }
        /// <summary>
        /// A bare signal with no payload fields used.
        /// </summary>
        public delegate void OnRedialPressedHandler();

        private event OnRedialPressedHandler _onRedialPressed;
        public event OnRedialPressedHandler OnRedialPressed
        {
            add { _onRedialPressed += value; }
            remove { _onRedialPressed -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnRedialPressed))]
        internal bool OnRedialPressedInternalHandler(object notification)
        {
            OnRedialPressed d = (OnRedialPressed)notification;

            // Raised with no arguments and no state change.
            if (_onRedialPressed != null) _onRedialPressed();
            return true;
        }
        /// <summary>
        /// Raw HID input: the device's composite identifier, a usage number and an on/off flag, all
        /// passed through untouched.
        /// </summary>
        public delegate void OnHIDEventHandler(string compositeIdentifier, int usage, bool on);

        private event OnHIDEventHandler _onHIDEvent;
        public event OnHIDEventHandler OnHIDEvent
        {
            add { _onHIDEvent += value; }
            remove { _onHIDEvent -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnHIDEvent))]
        internal bool OnHIDEventInternalHandler(object notification)
        {
            OnHIDEvent d = (OnHIDEvent)notification;

            // Forwarded exactly as received. Usage values are not interpreted or mapped here.
            if (_onHIDEvent != null) _onHIDEvent(d.compositeIdentifier, d.usage, d.on);
            return true;
        }
        /// <summary>
        /// Parameterless; subscribers read the new flags from MicrosoftUCExtensions.
        /// </summary>
        public delegate void OnProvisioningUpdatedHandler();

        private event OnProvisioningUpdatedHandler _onProvisioningUpdated;
        public event OnProvisioningUpdatedHandler OnProvisioningUpdated
        {
            add { _onProvisioningUpdated += value; }
            remove { _onProvisioningUpdated -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnProvisioningUpdated))]
        internal bool OnProvisioningUpdatedInternalHandler(object notification)
        {
            OnProvisioningUpdated d = (OnProvisioningUpdated)notification;

            // Eight provisioning fields are copied onto MicrosoftUCExtensions before the event
            // fires, each overwriting the previous value.
            MicrosoftUCExtensions.TelephonyEnabled = (d.telephonyEnabled);
            MicrosoftUCExtensions.IsAudioVideoEnabled = (d.isAudioVideoEnabled);
            MicrosoftUCExtensions.CallParkEnabled = (d.callParkEnabled);
            MicrosoftUCExtensions.CallTransferEnabled = (d.callTransferEnabled);
            MicrosoftUCExtensions.CallForwardingEnabled = (d.callForwardingEnabled);
            MicrosoftUCExtensions.SimultaneousRingEnabled = (d.simultaneousRingEnabled);
            MicrosoftUCExtensions.CpsUriString = (d.cpsUriString);
            // CallRoutingXML is also written by OnCallRoutingXMLUpdated, so the stored value is
            // whichever of the two notifications was handled last.
            MicrosoftUCExtensions.CallRoutingXML = (d.callRoutingXML);

            // Raised after all eight assignments.
            if (_onProvisioningUpdated != null) _onProvisioningUpdated();
            return true;
        }
        /// <summary>
        /// Narrower update that carries only the routing XML, without the other provisioning flags.
        /// </summary>
        public delegate void OnCallRoutingXMLUpdatedHandler(string callRoutingXML);

        private event OnCallRoutingXMLUpdatedHandler _onCallRoutingXMLUpdated;
        public event OnCallRoutingXMLUpdatedHandler OnCallRoutingXMLUpdated
        {
            add { _onCallRoutingXMLUpdated += value; }
            remove { _onCallRoutingXMLUpdated -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnCallRoutingXMLUpdated))]
        internal bool OnCallRoutingXMLUpdatedInternalHandler(object notification)
        {
            OnCallRoutingXMLUpdated d = (OnCallRoutingXMLUpdated)notification;

            // Overwrites the same property that the provisioning handler sets.
            MicrosoftUCExtensions.CallRoutingXML = d.callRoutingXML;
            if (_onCallRoutingXMLUpdated != null) _onCallRoutingXMLUpdated(d.callRoutingXML);
            return true;
        }
        /// <summary>
        /// The first of three test events whose accessors depend on CheckVersion.
        /// </summary>
        public delegate void OnTestEvent1Handler();

        private event OnTestEvent1Handler _onTestEvent1;
        /// <summary>
        /// Both add and remove are gated, so when the check fails even unsubscribing throws.
        /// Attaching and detaching therefore have to happen under the same version conditions.
        /// </summary>
        public event OnTestEvent1Handler OnTestEvent1
        {
            add
            { 
                // Uses only the from bound, "3.0". When CheckVersion returns false the delegate is
                // not changed and the accessor throws.
                if (CheckVersion(from: "3.0"))
                {
                    _onTestEvent1 += value;
                }
                else
                {
                    // The exception is thrown from the accessor itself, so the caller's +=
                    // statement is where it surfaces.
                    System.NotSupportedException ex = new System.NotSupportedException("OnTestEvent1 is not supported in this version");
                    throw ex;
                }
            }
            // Same check as add. Removal is refused under exactly the conditions where adding was
            // refused.
            remove
            { 
                if (CheckVersion(from: "3.0"))
                {
                    _onTestEvent1 -= value;
                }
                else
                {
                    System.NotSupportedException ex = new System.NotSupportedException("OnTestEvent1 is not supported in this version");
                    throw ex;
                }
            }
        }

        [RmepNotificationHandler(notificationType = typeof(OnTestEvent1))]
        internal bool OnTestEvent1InternalHandler(object notification)
        {
            OnTestEvent1 d = (OnTestEvent1)notification;

            if (_onTestEvent1 != null) _onTestEvent1();
            return true;
        }
        /// <summary>
        /// Second version-gated test event, checked with a to bound instead of a from bound.
        /// </summary>
        public delegate void OnTestEvent2Handler();

        private event OnTestEvent2Handler _onTestEvent2;
        public event OnTestEvent2Handler OnTestEvent2
        {
            add
            { 
                // Passes only to: "3.0". The notification handler below raises the event without
                // any version check.
                if (CheckVersion(to: "3.0"))
                {
                    _onTestEvent2 += value;
                }
                else
                {
                    System.NotSupportedException ex = new System.NotSupportedException("OnTestEvent2 is not supported in this version");
                    throw ex;
                }
            }
            remove
            { 
                if (CheckVersion(to: "3.0"))
                {
                    _onTestEvent2 -= value;
                }
                else
                {
                    System.NotSupportedException ex = new System.NotSupportedException("OnTestEvent2 is not supported in this version");
                    throw ex;
                }
            }
        }

        [RmepNotificationHandler(notificationType = typeof(OnTestEvent2))]
        internal bool OnTestEvent2InternalHandler(object notification)
        {
            OnTestEvent2 d = (OnTestEvent2)notification;

            if (_onTestEvent2 != null) _onTestEvent2();
            return true;
        }
        /// <summary>
        /// Third version-gated test event, checked with both bounds.
        /// </summary>
        public delegate void OnTestEvent3Handler();

        private event OnTestEvent3Handler _onTestEvent3;
        public event OnTestEvent3Handler OnTestEvent3
        {
            add
            { 
                // Passes from: "2.0" and to: "3.0" together. The same pair is used in remove.
                if (CheckVersion(from: "2.0", to: "3.0"))
                {
                    _onTestEvent3 += value;
                }
                else
                {
                    System.NotSupportedException ex = new System.NotSupportedException("OnTestEvent3 is not supported in this version");
                    throw ex;
                }
            }
            remove
            { 
                if (CheckVersion(from: "2.0", to: "3.0"))
                {
                    _onTestEvent3 -= value;
                }
                else
                {
                    System.NotSupportedException ex = new System.NotSupportedException("OnTestEvent3 is not supported in this version");
                    throw ex;
                }
            }
        }

        [RmepNotificationHandler(notificationType = typeof(OnTestEvent3))]
        internal bool OnTestEvent3InternalHandler(object notification)
        {
            OnTestEvent3 d = (OnTestEvent3)notification;

            if (_onTestEvent3 != null) _onTestEvent3();
            return true;
        }
        /// <summary>
        /// Delivers resolved objects, not IDs: the call, an optional conference and an optional
        /// call to be replaced.
        /// </summary>
        public delegate void OnIncomingCallHandler(Call call, Conference conference, Call callToBeReplaced);

        private event OnIncomingCallHandler _onIncomingCall;
        public event OnIncomingCallHandler OnIncomingCall
        {
            add { _onIncomingCall += value; }
            remove { _onIncomingCall -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnIncomingCall))]
        internal bool OnIncomingCallInternalHandler(object notification)
        {
            OnIncomingCall d = (OnIncomingCall)notification;

            // Each argument starts as null and is filled only when the payload carries an ID. A
            // missing conference ID, for example, reaches subscribers as a null conference.
            Call arg_call_1 = null;
            if (d.call_CallID != null)
            {
                string id;
                id = d.call_CallID;

                // The payload holds only the call ID. The object handed to subscribers is whatever
                // the Calls collection's FindItem returns for that ID.
                arg_call_1 = Calls.FindItem(id);
            }

            Conference arg_conference_2 = null;
            if (d.conference_ID != null)
            {
                string id;
                id = d.conference_ID;

                arg_conference_2 = Conferences.FindItem(id);
            }

            // The call to be replaced is looked up in the same Calls collection as the main call.
            Call arg_callToBeReplaced_3 = null;
            if (d.callToBeReplaced_CallID != null)
            {
                string id;
                id = d.callToBeReplaced_CallID;

                arg_callToBeReplaced_3 = Calls.FindItem(id);
            }

            // The call info from the notification is stored on the resolved call before
            // subscribers see it.
            arg_call_1.CallInfo = d.callInfo;
            // Subscribers get the looked-up objects in delegate order: call, conference, call to
            // be replaced.
            if (_onIncomingCall != null) _onIncomingCall(arg_call_1, arg_conference_2, arg_callToBeReplaced_3);
            return true;
        }
        /// <summary>
        /// Outgoing counterpart with a single call argument.
        /// </summary>
        public delegate void OnOutgoingCallHandler(Call call);

        private event OnOutgoingCallHandler _onOutgoingCall;
        public event OnOutgoingCallHandler OnOutgoingCall
        {
            add { _onOutgoingCall += value; }
            remove { _onOutgoingCall -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnOutgoingCall))]
        internal bool OnOutgoingCallInternalHandler(object notification)
        {
            OnOutgoingCall d = (OnOutgoingCall)notification;

            // Resolved through Calls.FindItem in the same way as the incoming call.
            Call arg_call_1 = null;
            if (d.call_CallID != null)
            {
                string id;
                id = d.call_CallID;

                arg_call_1 = Calls.FindItem(id);
            }

            // CallInfo is attached to the resolved call before the event fires.
            arg_call_1.CallInfo = d.callInfo;
            if (_onOutgoingCall != null) _onOutgoingCall(arg_call_1);
            return true;
        }
        /// <summary>
        /// SIP-level incoming call. It resolves through SIPCalls, not Calls.
        /// </summary>
        public delegate void OnIncomingSIPCallHandler(SIPCall call);

        private event OnIncomingSIPCallHandler _onIncomingSIPCall;
        public event OnIncomingSIPCallHandler OnIncomingSIPCall
        {
            add { _onIncomingSIPCall += value; }
            remove { _onIncomingSIPCall -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnIncomingSIPCall))]
        internal bool OnIncomingSIPCallInternalHandler(object notification)
        {
            OnIncomingSIPCall d = (OnIncomingSIPCall)notification;

            // Looked up by call ID in the SIPCalls collection; it stays null if the payload has no
            // ID.
            SIPCall arg_call_1 = null;
            if (d.call_CallID != null)
            {
                string id;
                id = d.call_CallID;

                // A call ID is resolved only against SIPCalls here, so a matching entry in Calls
                // is never used.
                arg_call_1 = SIPCalls.FindItem(id);
            }

            arg_call_1.CallInfo = d.callInfo;
            if (_onIncomingSIPCall != null) _onIncomingSIPCall(arg_call_1);
            return true;
        }
        /// <summary>
        /// SIP-level outgoing call, handled the same way as the incoming SIP case.
        /// </summary>
        public delegate void OnOutgoingSIPCallHandler(SIPCall call);

        private event OnOutgoingSIPCallHandler _onOutgoingSIPCall;
        public event OnOutgoingSIPCallHandler OnOutgoingSIPCall
        {
            add { _onOutgoingSIPCall += value; }
            remove { _onOutgoingSIPCall -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnOutgoingSIPCall))]
        internal bool OnOutgoingSIPCallInternalHandler(object notification)
        {
            OnOutgoingSIPCall d = (OnOutgoingSIPCall)notification;

            // Resolved through SIPCalls.FindItem before CallInfo is attached and subscribers run.
            SIPCall arg_call_1 = null;
            if (d.call_CallID != null)
            {
                string id;
                id = d.call_CallID;

                arg_call_1 = SIPCalls.FindItem(id);
            }

            arg_call_1.CallInfo = d.callInfo;
            if (_onOutgoingSIPCall != null) _onOutgoingSIPCall(arg_call_1);
            return true;
        }
        /// <summary>
        /// Carries whether new calls are allowed and why.
        /// </summary>
        public delegate void OnNewCallAllowedStateHandler(bool newState, DVNewCallAllowedReasonCode reasonCode);

        private event OnNewCallAllowedStateHandler _onNewCallAllowedState;
        public event OnNewCallAllowedStateHandler OnNewCallAllowedState
        {
            add { _onNewCallAllowedState += value; }
            remove { _onNewCallAllowedState -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnNewCallAllowedState))]
        internal bool OnNewCallAllowedStateInternalHandler(object notification)
        {
            OnNewCallAllowedState d = (OnNewCallAllowedState)notification;

            // The allowed flag and reason are stored on Calls before subscribers are told.
            Calls.IsNewCallAllowed = d.newState;
            Calls.ReasonCode = d.reasonCode;
            if (_onNewCallAllowedState != null) _onNewCallAllowedState(d.newState, d.reasonCode);
            return true;
        }
        /// <summary>
        /// Delivers the CSTA session object looked up by its call ID.
        /// </summary>
        public delegate void OnIncomingCSTASessionHandler(CSTASession cstaSession);

        private event OnIncomingCSTASessionHandler _onIncomingCSTASession;
        public event OnIncomingCSTASessionHandler OnIncomingCSTASession
        {
            add { _onIncomingCSTASession += value; }
            remove { _onIncomingCSTASession -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnIncomingCSTASession))]
        internal bool OnIncomingCSTASessionInternalHandler(object notification)
        {
            OnIncomingCSTASession d = (OnIncomingCSTASession)notification;

            // Starts null and is resolved only when the payload includes an ID. No other state is
            // changed before the event.
            CSTASession arg_cstaSession_1 = null;
            if (d.cstaSession_CallID != null)
            {
                string id;
                id = d.cstaSession_CallID;

                // The session comes from CSTASessions, keyed by the field named
                // cstaSession_CallID.
                arg_cstaSession_1 = CSTASessions.FindItem(id);
            }

            if (_onIncomingCSTASession != null) _onIncomingCSTASession(arg_cstaSession_1);
            return true;
        }
        /// <summary>
        /// Conference counterpart of the new-call-allowed event.
        /// </summary>
        public delegate void OnNewConferenceAllowedStateHandler(bool newState, DVNewConferenceAllowedReasonCode reasonCode);

        private event OnNewConferenceAllowedStateHandler _onNewConferenceAllowedState;
        public event OnNewConferenceAllowedStateHandler OnNewConferenceAllowedState
        {
            add { _onNewConferenceAllowedState += value; }
            remove { _onNewConferenceAllowedState -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnNewConferenceAllowedState))]
        internal bool OnNewConferenceAllowedStateInternalHandler(object notification)
        {
            OnNewConferenceAllowedState d = (OnNewConferenceAllowedState)notification;

            // Unlike the call variant, this is forwarded only and not stored on the endpoint.
            if (_onNewConferenceAllowedState != null) _onNewConferenceAllowedState(d.newState, d.reasonCode);
            return true;
        }
        /// <summary>
        /// Passes the conference, an optional correlated call, the inviter's URI and display name,
        /// and the inviter's media mode.
        /// </summary>
        public delegate void OnIncomingInvitationToConferenceHandler(Conference conference, Call correlatedCall, string inviteFromURI, string inviteFromDisplayName, DVParticipantMediaMode enumInvitationFromMediaMode);

        private event OnIncomingInvitationToConferenceHandler _onIncomingInvitationToConference;
        public event OnIncomingInvitationToConferenceHandler OnIncomingInvitationToConference
        {
            add { _onIncomingInvitationToConference += value; }
            remove { _onIncomingInvitationToConference -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnIncomingInvitationToConference))]
        internal bool OnIncomingInvitationToConferenceInternalHandler(object notification)
        {
            OnIncomingInvitationToConference d = (OnIncomingInvitationToConference)notification;

            // The conference is resolved by ID through Conferences.FindItem.
            Conference arg_conference_1 = null;
            if (d.conference_ID != null)
            {
                string id;
                id = d.conference_ID;

                arg_conference_1 = Conferences.FindItem(id);
            }

            // The correlated call is optional. With no ID it reaches subscribers as null.
            Call arg_correlatedCall_2 = null;
            if (d.correlatedCall_CallID != null)
            {
                string id;
                id = d.correlatedCall_CallID;

                arg_correlatedCall_2 = Calls.FindItem(id);
            }

            // The inviter's URI and display name are stored on the conference itself. The media
            // mode is only forwarded, not stored.
            arg_conference_1.InvitationFromURI = d.inviteFromURI;
            arg_conference_1.InvitationFromDisplayName = d.inviteFromDisplayName;
            // Subscribers receive the URI and name both as arguments and through the conference's
            // properties.
            if (_onIncomingInvitationToConference != null) _onIncomingInvitationToConference(arg_conference_1, arg_correlatedCall_2, d.inviteFromURI, d.inviteFromDisplayName, d.enumInvitationFromMediaMode);
            return true;
        }
        /// <summary>
        /// Pairs a conference with the call that joined it.
        /// </summary>
        public delegate void OnCalledIntoConferenceHandler(Conference conference, Call call);

        private event OnCalledIntoConferenceHandler _onCalledIntoConference;
        public event OnCalledIntoConferenceHandler OnCalledIntoConference
        {
            add { _onCalledIntoConference += value; }
            remove { _onCalledIntoConference -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnCalledIntoConference))]
        internal bool OnCalledIntoConferenceInternalHandler(object notification)
        {
            OnCalledIntoConference d = (OnCalledIntoConference)notification;

            // Both objects are resolved by ID, conference through Conferences and call through
            // Calls, and nothing is stored before the event.
            Conference arg_conference_1 = null;
            if (d.conference_ID != null)
            {
                string id;
                id = d.conference_ID;

                arg_conference_1 = Conferences.FindItem(id);
            }

            Call arg_call_2 = null;
            if (d.call_CallID != null)
            {
                string id;
                id = d.call_CallID;

                arg_call_2 = Calls.FindItem(id);
            }

            // Either argument may be null when its ID was absent from the payload.
            if (_onCalledIntoConference != null) _onCalledIntoConference(arg_conference_1, arg_call_2);
            return true;
        }
        /// <summary>
        /// Delivers the provisioned conference service object.
        /// </summary>
        public delegate void OnConferenceServiceProvisionedHandler(ConferenceService conferenceService);

        private event OnConferenceServiceProvisionedHandler _onConferenceServiceProvisioned;
        public event OnConferenceServiceProvisionedHandler OnConferenceServiceProvisioned
        {
            add { _onConferenceServiceProvisioned += value; }
            remove { _onConferenceServiceProvisioned -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(OnConferenceServiceProvisioned))]
        internal bool OnConferenceServiceProvisionedInternalHandler(object notification)
        {
            OnConferenceServiceProvisioned d = (OnConferenceServiceProvisioned)notification;

            // Conference services are keyed by URI rather than by an ID field.
            ConferenceService arg_conferenceService_1 = null;
            if (d.conferenceService_URI != null)
            {
                string id;
                id = d.conferenceService_URI;

                // The URI is the lookup key passed to ConferenceServices.FindItem.
                arg_conferenceService_1 = ConferenceServices.FindItem(id);
            }

            // Forward-only apart from the lookup; no property on the service is changed here.
            if (_onConferenceServiceProvisioned != null) _onConferenceServiceProvisioned(arg_conferenceService_1);
            return true;
        }
    }
}
