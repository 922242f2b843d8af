using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

using MediaEngine.CEIP;
using MediaEngine.JsonRpc;
using MediaEngine.Logging;
using MediaEngine.Model;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using MediaEngine.WMI;
using SFB.MediaManagerEx;

namespace SFBConnector
{
    /// <summary>
    /// The plug-in's entry class: the SFB client creates it, sinks its events and calls Initialize.
    /// It connects the library to the Media Engine, publishes the connector to the service, shows
    /// the tray icon, and hands the engine's devices and the other media objects to the client.
    /// </summary>
    [ComVisible(true)]
    [Guid("4B4630F3-01AC-4A95-B14D-59CFF6DF4C6C")]
    [ProgId("SFBConnector.MediaPlatformExImpl")]
    [ComSourceInterfaces(typeof(_IMediaPlatformEventsEx))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class MediaPlatformExImpl : IMediaPlatformEx, _IMediaPlatformEventsEx_Event, IMediaPlatformPropertiesEx
    {
        private static Logger logger = new Logger(typeof(MediaPlatformExImpl));

        private const int E_NOTIMPL = unchecked((int)0x80004001);
        private const int E_INVALIDARG = unchecked((int)0x80070057);

        /// <summary>
        /// The service's JSON-RPC pipe (WMI publication and CEIP).
        /// </summary>
        private const string ServicePipeName = "{81C4979F-2441-4736-B0D0-CA9EBB40DDB1}";

        /// <summary>
        /// How long Initialize(true) waits for the connection, then for the first device list.
        /// </summary>
        private static readonly TimeSpan DeviceInitializationTimeout = TimeSpan.FromSeconds(30);

        /// <summary>
        /// The library, one per process; set by Initialize.
        /// </summary>
        internal static MediaEngineLibrary mediaEngine;

        internal RmepClient client;

        /// <summary>
        /// The engine's audio input, audio output and video input devices as the client sees them.
        /// A device keeps its object while the engine lists it, since the client holds it.
        /// </summary>
        internal MediaCollectionExImpl deviceCollection = new MediaCollectionExImpl();

        /// <summary>
        /// The ringing call whose ringback currently blocks the others (set by its RingbackHelper).
        /// </summary>
        internal RingbackHelper blockingRingbackHelper;

        /// <summary>
        /// Each call's ringback helper, from CreateMediaCall until the call is terminated; the
        /// call's flow joins the engine's call and its audio channel to it.
        /// </summary>
        internal readonly Dictionary<MediaCallExImpl, RingbackHelper> ringbackHelpers = new Dictionary<MediaCallExImpl, RingbackHelper>();

        /// <summary>
        /// The edge fallback check while it runs.
        /// </summary>
        private EdgeFallbackSession edgeFallbackSession;

        private JsonRpcClient jsonRpcClient;
        private WmiClient wmiClient;
        private MediaVideoSinkDeviceExImpl videoSinkDevice;
        private MediaDeviceOptionsTunerExImpl optionsTuner;
        private readonly ManualResetEvent connected = new ManualResetEvent(false);
        private readonly ManualResetEvent devicesListed = new ManualResetEvent(false);
        private readonly Dictionary<MM_EX_PLATFORM_PROPERTY, object> properties = new Dictionary<MM_EX_PLATFORM_PROPERTY, object>();
        private readonly Dictionary<MM_EX_INTERFACE_TYPE, uint> disabledMediaTypes = new Dictionary<MM_EX_INTERFACE_TYPE, uint>();

        public event _IMediaPlatformEventsEx_BandwidthChangeEventHandler BandwidthChange;
        public event _IMediaPlatformEventsEx_DevicePnpEventEventHandler DevicePnpEvent;
        public event _IMediaPlatformEventsEx_DevicePropertyChangedEventHandler DevicePropertyChanged;
        public event _IMediaPlatformEventsEx_PairingStateChangedEventHandler PairingStateChanged;
        public event _IMediaPlatformEventsEx_NetworkLocationChangedEventHandler NetworkLocationChanged;

        public MM_EX_VDI_PAIRING_STATE PairingState { get; private set; }

        #region Start and shutdown

        /// <summary>
        /// Connects to the Media Engine and starts the connector's services; with
        /// vbWaitForDeviceInitialization it returns once connected and the devices are listed.
        /// </summary>
        public void Initialize(bool vbWaitForDeviceInitialization)
        {
            logger.MethodEnter(vbWaitForDeviceInitialization);
            mediaEngine = MediaEngineLibrary.Instance;
            mediaEngine.Endpoint.OnDeviceAvailabilityChanged += OnDeviceAvailabilityChanged;
            mediaEngine.Endpoint.OnDeviceSelectionChanged += OnDeviceSelectionChanged;
            mediaEngine.Endpoint.OnAudioInputVolumeChanged += OnAudioInputVolumeChanged;
            mediaEngine.Endpoint.OnAudioOutputVolumeChanged += OnAudioOutputVolumeChanged;

            client = new RmepClient();
            client.OnClientStatusChanged += OnClientStatusChanged;

            // The JSON-RPC client leaves reconnecting to its user; the WMI client republishes after
            // the reconnect, so the connect is queued before its requests.
            jsonRpcClient = new JsonRpcClient(ServicePipeName);
            jsonRpcClient.OnReconnect += OnServiceReconnect;
            jsonRpcClient.Connect();
            wmiClient = new WmiClient(jsonRpcClient, client);
            client.ceipClient = new CeipClient(jsonRpcClient);

            StatusNotification.Client = client;
            StatusNotification.Enabled = true;

            client.Connect();
            if (vbWaitForDeviceInitialization && !(connected.WaitOne(DeviceInitializationTimeout) && devicesListed.WaitOne(DeviceInitializationTimeout)))
                logger.Error("Not connected to the Media Engine with its devices within " + DeviceInitializationTimeout);
            logger.MethodExit();
        }

        private void OnServiceReconnect(JsonRpcClient sender)
        {
            sender.Connect();
        }

        /// <summary>
        /// Ends what Initialize began: the engine connection, the tray icon, the service connection
        /// (the service then revokes what the connector published) and the HID objects. Never
        /// throws.
        /// </summary>
        public void Shutdown()
        {
            logger.MethodEnter();
            try
            {
                if (mediaEngine != null)
                {
                    mediaEngine.Endpoint.OnDeviceAvailabilityChanged -= OnDeviceAvailabilityChanged;
                    mediaEngine.Endpoint.OnDeviceSelectionChanged -= OnDeviceSelectionChanged;
                    mediaEngine.Endpoint.OnAudioInputVolumeChanged -= OnAudioInputVolumeChanged;
                    mediaEngine.Endpoint.OnAudioOutputVolumeChanged -= OnAudioOutputVolumeChanged;
                }
                if (client != null)
                {
                    // The client's status events come later on the library's thread; the pairing
                    // state follows at once instead.
                    client.Disconnect();
                    client.OnClientStatusChanged -= OnClientStatusChanged;
                    OnClientStatusChanged(client, client.Status);
                }
                StatusNotification.Enabled = false;
                StatusNotification.Client = null;
                if (wmiClient != null)
                    wmiClient.Dispose();
                if (jsonRpcClient != null)
                {
                    jsonRpcClient.OnReconnect -= OnServiceReconnect;
                    jsonRpcClient.Dispose();
                }
                MediaHidDeviceExImpl.mediaHidDeviceExImpls.Clear();
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            logger.MethodExit();
        }

        /// <summary>
        /// The client's pairing state for a connection status: a lost connection that is being
        /// retried counts as connecting.
        /// </summary>
        internal static MM_EX_VDI_PAIRING_STATE ToPairingState(ClientStatus status)
        {
            switch (status)
            {
                case ClientStatus.Connected:
                    return MM_EX_VDI_PAIRING_STATE.MM_EX_VDI_PAIRING_STATE_CONNECTED;
                case ClientStatus.Connecting:
                case ClientStatus.Reconnecting:
                    return MM_EX_VDI_PAIRING_STATE.MM_EX_VDI_PAIRING_STATE_CONNECTING;
                default:
                    return MM_EX_VDI_PAIRING_STATE.MM_EX_VDI_PAIRING_STATE_DISCONNECTED;
            }
        }

        private void OnClientStatusChanged(RmepClient sender, ClientStatus status)
        {
            MM_EX_VDI_PAIRING_STATE oldState, newState = ToPairingState(status);
            lock (connected)
            {
                oldState = PairingState;
                PairingState = newState;
            }
            if (newState == MM_EX_VDI_PAIRING_STATE.MM_EX_VDI_PAIRING_STATE_CONNECTED)
            {
                connected.Set();
                // The transcoder writes its media stream in the version the engine speaks.
                MediaPlaybackHelpers.SetMediaEngineVersion(sender.RemoteVersion);
            }
            if (newState != oldState)
                PairingStateChanged?.Invoke(this, oldState, newState);
            // The edge check has ended once it unblocked the calls.
            if (!sender.BlockCalls)
                edgeFallbackSession = null;
        }

        /// <summary>
        /// Whether the remote engine reaches the client's edge server: calls are blocked while a
        /// test call learns whether its offer has a relay candidate; without one the client goes to
        /// the fallback engine. The session is kept until it unblocks the calls.
        /// </summary>
        private void CheckEdgeServer()
        {
            if (edgeFallbackSession != null || client.Status != ClientStatus.Connected || !client.RemoteMode)
                return;
            client.updateBlockCalls(true);
            edgeFallbackSession = new EdgeFallbackSession(client, this);
            edgeFallbackSession.CreateNewCall();
        }

        internal bool IsRTMEVersionThunderballOrLater()
        {
            return client != null && client.IsRemoteVersionThunderballOrLater();
        }

        #endregion

        #region Devices

        private List<MediaDeviceExImpl> Devices()
        {
            return deviceCollection.MediaObjects == null ? new List<MediaDeviceExImpl>() : deviceCollection.MediaObjects.OfType<MediaDeviceExImpl>().ToList();
        }

        private static bool SameDevice(Device a, Device b)
        {
            return a.Type == b.Type && a.UniqueId == b.UniqueId;
        }

        private void OnDeviceAvailabilityChanged()
        {
            UpdateDevices();
            if (client.Status == ClientStatus.Connected)
                devicesListed.Set();
        }

        /// <summary>
        /// Brings the collection in line with the engine's lists: new devices are added and gone
        /// ones removed, each announced with DevicePnpEvent once the first list was taken; a kept
        /// device whose system default flags changed is announced with DevicePropertyChanged.
        /// </summary>
        private void UpdateDevices()
        {
            MediaControls controls = mediaEngine.Endpoint.MediaControls;
            List<Device> present = controls.AvailableAudioInputDevices.Concat(controls.AvailableAudioOutputDevices).Concat(controls.AvailableVideoInputDevices).ToList();
            bool announce = devicesListed.WaitOne(0);
            List<MediaDeviceExImpl> removed, added = new List<MediaDeviceExImpl>();
            List<Tuple<MediaDeviceExImpl, MM_EX_DEVICE_PROPERTY_CHANGE, bool>> changed = new List<Tuple<MediaDeviceExImpl, MM_EX_DEVICE_PROPERTY_CHANGE, bool>>();
            lock (deviceCollection)
            {
                List<MediaDeviceExImpl> known = Devices();
                removed = known.Where(k => !present.Any(p => SameDevice(p, k.GetModelDevice()))).ToList();
                foreach (MediaDeviceExImpl device in removed)
                    deviceCollection.RemoveFromCollection(device);
                foreach (Device model in present)
                {
                    MediaDeviceExImpl device = known.FirstOrDefault(k => SameDevice(model, k.GetModelDevice()));
                    if (device == null)
                    {
                        device = new MediaDeviceExImpl(this, model);
                        deviceCollection.AddToCollection(device);
                        added.Add(device);
                    }
                    MediaAudioDeviceInfoExImpl info = device.MediaDeviceInfoEx as MediaAudioDeviceInfoExImpl;
                    if (info != null && info.DefaultAudioDevice != model.IsDefaultDevice)
                        changed.Add(Tuple.Create(device, MM_EX_DEVICE_PROPERTY_CHANGE.MM_EX_DPC_ISSYSTEMDEFAULTAUDIODEVICE, info.DefaultAudioDevice = model.IsDefaultDevice));
                    if (info != null && info.DefaultCommunicationDevice != model.IsDefaultCommunicationsDevice)
                        changed.Add(Tuple.Create(device, MM_EX_DEVICE_PROPERTY_CHANGE.MM_EX_DPC_ISSYSTEMDEFAULTCOMMUNICATIONDEVICE, info.DefaultCommunicationDevice = model.IsDefaultCommunicationsDevice));
                }
            }
            if (!announce)
                return;
            foreach (MediaDeviceExImpl device in removed)
                DevicePnpEvent?.Invoke(this, false, device);
            foreach (MediaDeviceExImpl device in added)
                DevicePnpEvent?.Invoke(this, true, device);
            foreach (var change in changed)
                DevicePropertyChanged?.Invoke(this, change.Item1, change.Item2, !change.Item3, change.Item3);
        }

        /// <summary>
        /// The collection's device for the engine's device, or null.
        /// </summary>
        private MediaDeviceExImpl FindDevice(Device model)
        {
            lock (deviceCollection)
                return model == null ? null : Devices().FirstOrDefault(d => SameDevice(model, d.GetModelDevice()));
        }

        /// <summary>
        /// The volume belongs to the device in use, so a newly selected device reads its own.
        /// </summary>
        private void OnDeviceSelectionChanged()
        {
            FindDevice(mediaEngine.Endpoint.MediaControls.ActiveAudioInput)?.UpdateVolume();
            FindDevice(mediaEngine.Endpoint.MediaControls.ActiveAudioOutput)?.UpdateVolume();
        }

        /// <summary>
        /// The host's change kinds have none for volume: the device reads its new volume, which
        /// the client gets with the VOLUME property.
        /// </summary>
        private void OnAudioInputVolumeChanged(int newVal)
        {
            FindDevice(mediaEngine.Endpoint.MediaControls.ActiveAudioInput)?.UpdateVolume();
        }

        private void OnAudioOutputVolumeChanged(int newVal)
        {
            FindDevice(mediaEngine.Endpoint.MediaControls.ActiveAudioOutput)?.UpdateVolume();
        }

        /// <summary>
        /// The engine lists its devices by itself; this takes its current lists again.
        /// </summary>
        public void ReenumerateDevices(bool fWaitForDeviceEnumeration)
        {
            logger.MethodEnter(fWaitForDeviceEnumeration);
            UpdateDevices();
        }

        /// <summary>
        /// Both arguments are masks: a device is listed when its type and its direction are in them.
        /// </summary>
        public void QueryMediaDevices(uint ulMediaTypes, uint ulMediaDirections, out IMediaCollectionEx ppDeviceCollection)
        {
            MediaCollectionExImpl result = new MediaCollectionExImpl();
            lock (deviceCollection)
            {
                foreach (MM_EX_MEDIA_TYPE type in new[] { MM_EX_MEDIA_TYPE.MM_EX_MT_AUDIO, MM_EX_MEDIA_TYPE.MM_EX_MT_VIDEO })
                {
                    foreach (MM_EX_MEDIA_DIRECTION direction in new[] { MM_EX_MEDIA_DIRECTION.MM_EX_MD_CAPTURE, MM_EX_MEDIA_DIRECTION.MM_EX_MD_RENDER })
                    {
                        if ((ulMediaTypes & (uint)type) != 0 && (ulMediaDirections & (uint)direction) != 0)
                        {
                            foreach (MediaDeviceExImpl device in deviceCollection.GetDevices(type, direction) ?? Enumerable.Empty<MediaDeviceExImpl>())
                            {
                                result.AddToCollection(device);
                            }
                        }
                    }
                }
            }
            ppDeviceCollection = result;
        }

        /// <summary>
        /// The engine's device role for a media type and attach point; only audio (microphone,
        /// speaker) and main video (camera) have one.
        /// </summary>
        private static DVDeviceType DeviceRole(MM_EX_EXTENDED_MEDIA_TYPE eMediaType, MM_EX_ATTACH_POINT eAttachPoint)
        {
            if (eMediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO && eAttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_MIC)
                return DVDeviceType.DVDT_AudioCapture;
            if (eMediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO && eAttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_SINK)
                return DVDeviceType.DVDT_AudioRender;
            if (eMediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO && eAttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_CAMERA)
                return DVDeviceType.DVDT_VideoCapture;
            logger.Error("No device role for " + eMediaType + ", " + eAttachPoint);
            throw new COMException("", E_INVALIDARG);
        }

        /// <summary>
        /// The device the engine uses for the role (DeviceInUse).
        /// </summary>
        public void QueryDefaultDevice(MM_EX_EXTENDED_MEDIA_TYPE eMediaType, MM_EX_ATTACH_POINT eAttachPoint, out IMediaDeviceEx ppMediaDevice)
        {
            DVDeviceType role = DeviceRole(eMediaType, eAttachPoint);
            MediaControls controls = mediaEngine.Endpoint.MediaControls;
            Device active = role == DVDeviceType.DVDT_AudioCapture ? controls.ActiveAudioInput : role == DVDeviceType.DVDT_AudioRender ? controls.ActiveAudioOutput : controls.ActiveVideoInput;
            IList<Device> available = role == DVDeviceType.DVDT_AudioCapture ? controls.AvailableAudioInputDevices : role == DVDeviceType.DVDT_AudioRender ? controls.AvailableAudioOutputDevices : controls.AvailableVideoInputDevices;
            ppMediaDevice = FindDevice(DeviceInUse(active, available));
        }

        /// <summary>
        /// The device the engine uses; before it reported one, the default communication device,
        /// then the default device.
        /// </summary>
        private static Device DeviceInUse(Device active, IList<Device> available)
        {
            return active ?? available.FirstOrDefault(d => d.IsDefaultCommunicationsDevice) ?? available.FirstOrDefault(d => d.IsDefaultDevice);
        }

        /// <summary>
        /// Asks the engine to use the device for the role; the engine reports the selection.
        /// </summary>
        public void SetDefaultDevice(MM_EX_EXTENDED_MEDIA_TYPE eMediaType, MM_EX_ATTACH_POINT eAttachPoint, IMediaDeviceEx pMediaDevice)
        {
            DVDeviceType role = DeviceRole(eMediaType, eAttachPoint);
            if (pMediaDevice != null && !(pMediaDevice is MediaDeviceExImpl))
                throw new COMException("", E_INVALIDARG);
            mediaEngine.Endpoint.MediaControls.SetPreferredDevice(role, (pMediaDevice as MediaDeviceExImpl)?.GetModelDevice());
        }

        #endregion

        #region Factories

        /// <summary>
        /// A call with its own copy of the given media settings (the platform's, when none are
        /// given) and its ringback helper.
        /// </summary>
        public void CreateMediaCall(string bstrLocalUri, string bstrHostName, bool fConference, uint ulMaxVideoChannels, IMediaSettingsEx pMediaSettings, out IMediaCallEx ppMediaCall)
        {
            logger.MethodEnter(bstrLocalUri, bstrHostName, fConference, ulMaxVideoChannels);
            object platformSettings;
            QueryProperty(MM_EX_PLATFORM_PROPERTY.MM_EX_PLATFORM_PROPERTY_MEDIASETTINGS, out platformSettings);
            MediaSettingsExImpl settings = new MediaSettingsExImpl();
            if ((pMediaSettings ?? platformSettings) != null)
                settings.SetMediaSettingsEx(pMediaSettings ?? (IMediaSettingsEx)platformSettings);
            MediaPlatformExImpl self = this;
            MediaCallExImpl call = new MediaCallExImpl(bstrLocalUri, bstrHostName, ref self, settings);
            lock (ringbackHelpers)
                ringbackHelpers[call] = new RingbackHelper(this);
            ppMediaCall = call;
        }

        /// <summary>
        /// One sink serves every channel: preview and playback share it (see MediaChannelExImpl).
        /// </summary>
        public void CreateVideoSinkDevice(out IMediaVideoSinkDeviceEx ppVideoSinkDevice)
        {
            if (videoSinkDevice == null)
                videoSinkDevice = new MediaVideoSinkDeviceExImpl();
            ppVideoSinkDevice = videoSinkDevice;
        }

        public void CreateMediaPlayerDevice(string bstrMediaPlayerFileSource, MM_EX_MEDIA_TYPE eMediaType, out IMediaDeviceEx ppMediaPlayerDevice)
        {
            logger.MethodEnter(bstrMediaPlayerFileSource, eMediaType);
            ppMediaPlayerDevice = new MediaPlayerDeviceExImpl(this, bstrMediaPlayerFileSource);
        }

        /// <summary>
        /// A sound the client plays (IMediaPlatformEx has no slot for it): ringing sounds on the
        /// ringing device, the others on the audio output. A ringback goes to the ringing call's
        /// helper, which stops it when remote audio arrives after the call was answered, failed or ended.
        /// </summary>
        public void CreateSoundPlayback(MM_EX_FEEDBACK_SOUND eFeedbackSound, string bstrFilename, bool fLoop, out IMediaSoundPlaybackEx ppSoundPlayback)
        {
            logger.MethodEnter(eFeedbackSound, bstrFilename, fLoop);
            ppSoundPlayback = new MediaSoundPlaybackExImpl(eFeedbackSound, bstrFilename, fLoop, PlaybackDevices(eFeedbackSound));
            RingbackHelper ringing = blockingRingbackHelper;
            if (eFeedbackSound == MM_EX_FEEDBACK_SOUND.MM_EX_RINGBACK_SOUND && ringing != null)
                ringing.MediaSoundPlayback = ppSoundPlayback;
        }

        /// <summary>
        /// The device in use for the sound's role (DeviceInUse); none when the engine lists none.
        /// </summary>
        private static List<Device> PlaybackDevices(MM_EX_FEEDBACK_SOUND sound)
        {
            MediaControls controls = mediaEngine.Endpoint.MediaControls;
            bool ringing = sound == MM_EX_FEEDBACK_SOUND.MM_EX_RINGING_SOUND || sound == MM_EX_FEEDBACK_SOUND.MM_EX_VIDEO_CALL_RINGING_SOUND ||
                sound == MM_EX_FEEDBACK_SOUND.MM_EX_DELEGATE_RINGING_SOUND || sound == MM_EX_FEEDBACK_SOUND.MM_EX_FULL_SCREEN_RINGING_SOUND ||
                sound == MM_EX_FEEDBACK_SOUND.MM_EX_PRIVATE_LINE_RINGING_SOUND || sound == MM_EX_FEEDBACK_SOUND.MM_EX_RESPONSE_GROUP_RINGING_SOUND ||
                sound == MM_EX_FEEDBACK_SOUND.MM_EX_TEAM_RINGING_SOUND;
            IList<Device> available = ringing ? controls.AvailableAudioRingingDevices : controls.AvailableAudioOutputDevices;
            Device device = DeviceInUse(ringing ? controls.ActiveRingingDevice : controls.ActiveAudioOutput, available);
            return device == null ? new List<Device>() : new List<Device> { device };
        }

        /// <summary>
        /// Tuning a camera opens the video preview over the client's options dialog.
        /// </summary>
        public void GetMediaDeviceOptionsTuner(out IMediaDeviceOptionsTunerEx ppMediaDeviceOptionsTuner)
        {
            if (optionsTuner == null)
            {
                optionsTuner = new MediaDeviceOptionsTunerExImpl();
                optionsTuner.OnStartDeviceTuning += (sender, device, parentHwnd) => VideoPreview.ShowVideoPreview(device, parentHwnd, client);
            }
            ppMediaDeviceOptionsTuner = optionsTuner;
        }

        public void CreateMediaDeviceTuner(out IMediaDeviceTunerEx ppMediaDeviceTuner)
        {
            logger.MethodNotImplemented();
            ppMediaDeviceTuner = null;
            throw new COMException("", E_NOTIMPL);
        }

        public void CreateFileSink(MM_EX_MEDIA_TYPE eMediaType, out IMediaFileSinkEx ppMediaFileSink)
        {
            logger.MethodNotImplemented();
            ppMediaFileSink = null;
            throw new COMException("", E_NOTIMPL);
        }

        #endregion

        #region Properties and features

        /// <summary>
        /// ICE servers, media settings and locations are copied out of the client's objects; ICE
        /// servers also become the engine's media relays, which the edge check then tries. Other
        /// values are kept as given.
        /// </summary>
        public void SetProperty(MM_EX_PLATFORM_PROPERTY enPropertyId, object vPropertyValue)
        {
            logger.Debug("SetProperty " + enPropertyId);
            if (enPropertyId == MM_EX_PLATFORM_PROPERTY.MM_EX_PLATFORM_PROPERTY_ICESERVERS)
            {
                IMediaCollectionEx servers = (IMediaCollectionEx)vPropertyValue;
                MediaCollectionExImpl copy = new MediaCollectionExImpl();
                mediaEngine.Endpoint.IceFirewallTraversal.RemoveAllMediaRelays();
                for (int i = 1; i <= servers.Count; i++)
                {
                    MediaIceServerEx server = new MediaIceServerEx(servers[i]);
                    copy.AddToCollection(server);
                    AddMediaRelay(server);
                }
                vPropertyValue = copy;
                CheckEdgeServer();
            }
            else if (enPropertyId == MM_EX_PLATFORM_PROPERTY.MM_EX_PLATFORM_PROPERTY_MEDIASETTINGS)
            {
                MediaSettingsExImpl settings = new MediaSettingsExImpl();
                settings.SetMediaSettingsEx((IMediaSettingsEx)vPropertyValue);
                vPropertyValue = settings;
            }
            else if (vPropertyValue is IMediaPlatformLocationInfoEx)
            {
                IMediaPlatformLocationInfoEx location = (IMediaPlatformLocationInfoEx)vPropertyValue;
                vPropertyValue = new MediaPlatformLocationInfoExImpl
                {
                    NetworkType = location.NetworkType, IPv4Address = location.IPv4Address, MACAddress = location.MACAddress,
                    SubnetMask = location.SubnetMask, Base64EncodedLLDPChassisID = location.Base64EncodedLLDPChassisID,
                    Base64EncodedLLDPPortID = location.Base64EncodedLLDPPortID, BSSID = location.BSSID,
                    FirstHopIPv4Address = location.FirstHopIPv4Address, FirstHopMACAddress = location.FirstHopMACAddress
                };
            }
            lock (properties)
                properties[enPropertyId] = vPropertyValue;
        }

        /// <summary>
        /// A TURN server is the client's edge server; its UDP or TCP port goes with its type.
        /// </summary>
        private void AddMediaRelay(MediaIceServerEx server)
        {
            List<object> addresses = ((MediaCollectionExImpl)server.Addresses).MediaObjects ?? new List<object>();
            mediaEngine.Endpoint.IceFirewallTraversal.AddMediaRelay(
                server.Type == MM_EX_ICE_SERVER_TYPE.MM_EX_ICESERVER_HTTPPROXY ? DVMediaRelayType.DVMRT_HTTP_PROXY : DVMediaRelayType.DVMRT_MS_LYNC_EDGE,
                server.Domain, server.Fqdn,
                server.Type == MM_EX_ICE_SERVER_TYPE.MM_EX_ICESERVER_TURNUDP ? (int?)server.Port : null,
                server.Type == MM_EX_ICE_SERVER_TYPE.MM_EX_ICESERVER_TURNUDP ? null : (int?)server.Port,
                server.Location == MM_EX_ICE_SERVER_LOCATION.MM_EX_ICESERVERLOCATION_INTERNET,
                server.Realm, server.UserName, server.Password, null, string.Join(",", addresses));
        }

        /// <summary>
        /// Returns what was set; the location starts as unknown. Other properties not set read as
        /// null.
        /// </summary>
        public void QueryProperty(MM_EX_PLATFORM_PROPERTY enPropertyId, out object pvPropertyValue)
        {
            lock (properties)
                if (!properties.TryGetValue(enPropertyId, out pvPropertyValue) && enPropertyId == MM_EX_PLATFORM_PROPERTY.MM_EX_PLATFORM_PROPERTY_LOCATION)
                    pvPropertyValue = new MediaPlatformLocationInfoExImpl();
        }

        public void UpdateProperties(IMediaPropertyCollectionEx pVal)
        {
            for (int i = 1; i <= pVal.Count; i++)
            {
                IMediaPropertyEx property = (IMediaPropertyEx)pVal[i];
                SetProperty((MM_EX_PLATFORM_PROPERTY)property.Id, property.Value);
            }
        }

        /// <summary>
        /// The engine has no smart crop.
        /// </summary>
        public void IsFeatureSupported(MM_EX_FEATURE_EX eFeature, out bool pfSupported)
        {
            pfSupported = false;
        }

        /// <summary>
        /// The engine reports no bandwidth changes, so BandwidthChange is never raised.
        /// </summary>
        public void RegisterBandwidthNotification(uint Id, MM_EX_MEDIA_TYPE MediaType)
        {
            logger.MethodEnter(Id, MediaType);
        }

        public void UnregisterBandwidthNotification(uint Id)
        {
            logger.MethodEnter(Id);
        }

        /// <summary>
        /// Keeps, per interface type, the media types the client disabled on it.
        /// </summary>
        public void SetNetworkInterfacePolicyForMedia(bool fEnable, MM_EX_INTERFACE_TYPE eInterfaceType, uint ulMediaTypes)
        {
            uint disabled;
            lock (disabledMediaTypes)
            {
                disabledMediaTypes.TryGetValue(eInterfaceType, out disabled);
                disabledMediaTypes[eInterfaceType] = fEnable ? disabled & ~ulMediaTypes : disabled | ulMediaTypes;
            }
        }

        public void GetMediaTypesDisabledForNetworkInterface(MM_EX_INTERFACE_TYPE eInterfaceType, out uint ulMediaTypes)
        {
            lock (disabledMediaTypes)
                disabledMediaTypes.TryGetValue(eInterfaceType, out ulMediaTypes);
        }

        /// <summary>
        /// Takes the first SDP session of the offer. Each of its media lines gets a parameter whose
        /// config answers the offered direction within what the devices can do: audio sends with a
        /// microphone and receives with a speaker, video sends with a camera and always receives.
        /// The engine does no media bypass.
        /// </summary>
        public void GetBestMediaParameters(IMediaCollectionEx pOfferSessionData, uint dwSupportedIceVersions, uint dwVerificationFlags, IMediaByPassInfoEx pBypassInfo, bool fStrictAttributeParsing, MM_EX_SECURITY_LEVEL enRequiredSecurityLevel, out uint pulSelectedSessionIndex, out MM_EX_ICE_VERSION penIceVersion, out MM_EX_BYPASS_STATE penBypassState, out IMediaCollectionEx ppDeviceCapabilities, out IMediaCollectionEx ppMediaParams)
        {
            string sdp = "";
            pulSelectedSessionIndex = 0;
            for (int i = 1; i <= pOfferSessionData.Count && pulSelectedSessionIndex == 0; i++)
            {
                IMediaSessionDataEx session = (IMediaSessionDataEx)pOfferSessionData[i];
                if (session.ContentType == "application/sdp")
                {
                    pulSelectedSessionIndex = (uint)i;
                    sdp = session.DataBlob ?? "";
                }
            }
            penIceVersion = (dwSupportedIceVersions & (uint)MM_EX_ICE_VERSION.MM_EX_ICE_VERSION_19) != 0 ? MM_EX_ICE_VERSION.MM_EX_ICE_VERSION_19 :
                (dwSupportedIceVersions & (uint)MM_EX_ICE_VERSION.MM_EX_ICE_VERSION_6) != 0 ? MM_EX_ICE_VERSION.MM_EX_ICE_VERSION_6 : MM_EX_ICE_VERSION.MM_EX_ICE_UNKNOWN;
            penBypassState = MM_EX_BYPASS_STATE.MM_EX_BS_NOT_BYPASSING;

            MediaControls controls = mediaEngine.Endpoint.MediaControls;
            MM_EX_MEDIA_CONFIG audio = (controls.AvailableAudioInputDevices.Count > 0 ? MM_EX_MEDIA_CONFIG.MM_EX_MC_SEND_TO_PEER : 0) | (controls.AvailableAudioOutputDevices.Count > 0 ? MM_EX_MEDIA_CONFIG.MM_EX_MC_RECEIVE_FROM_PEER : 0);
            MM_EX_MEDIA_CONFIG video = (controls.AvailableVideoInputDevices.Count > 0 ? MM_EX_MEDIA_CONFIG.MM_EX_MC_SEND_TO_PEER : 0) | MM_EX_MEDIA_CONFIG.MM_EX_MC_RECEIVE_FROM_PEER;
            MediaCollectionExImpl capabilities = new MediaCollectionExImpl();
            capabilities.AddToCollection(new MediaDeviceCapabilityExImpl { Type = MM_EX_MEDIA_TYPE.MM_EX_MT_AUDIO, Config = audio });
            capabilities.AddToCollection(new MediaDeviceCapabilityExImpl { Type = MM_EX_MEDIA_TYPE.MM_EX_MT_VIDEO, Config = video });
            ppDeviceCapabilities = capabilities;

            // Media lines and their direction attributes, in the offer's order.
            MediaCollectionExImpl parameters = new MediaCollectionExImpl();
            MediaParameterExImpl parameter = null;
            foreach (string line in sdp.Split('\n').Select(l => l.Trim()))
            {
                if (line.StartsWith("m="))
                {
                    string[] fields = line.Substring(2).Split(' ');
                    bool isAudio = fields[0] == "audio";
                    parameter = new MediaParameterExImpl
                    {
                        Index = (uint)parameters.Count,
                        Type = isAudio ? MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO : fields[0] == "video" ? MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO : MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_NONE,
                        Disabled = fields.Length < 2 || fields[1] == "0",
                        Config = isAudio ? audio : fields[0] == "video" ? video : MM_EX_MEDIA_CONFIG.MM_EX_MC_NO_ACTIVE_MEDIA
                    };
                    parameters.AddToCollection(parameter);
                }
                else if (parameter != null && (line == "a=sendonly" || line == "a=inactive"))
                    parameter.Config &= line == "a=sendonly" ? MM_EX_MEDIA_CONFIG.MM_EX_MC_RECEIVE_FROM_PEER : MM_EX_MEDIA_CONFIG.MM_EX_MC_NO_ACTIVE_MEDIA;
                else if (parameter != null && line == "a=recvonly")
                    parameter.Config &= MM_EX_MEDIA_CONFIG.MM_EX_MC_SEND_TO_PEER;
            }
            ppMediaParams = parameters;
        }

        public void EnableMqdProcessor()
        {
            logger.MethodNotImplemented();
        }

        /// <summary>
        /// The logger writes every line as it comes, so there is nothing to flush.
        /// </summary>
        public void FlushLogs()
        {
            logger.MethodEnter();
        }

        #endregion
    }
}
