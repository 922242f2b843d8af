/*
 * Keeps a local copy of the endpoint's media devices and media settings and sends changes to the
 * engine as RMEP request payloads. Device lists arrive as DeviceAttributes lists through the
 * internal Update methods, which rebuild fresh Device objects with ReplaceDevices. Only the
 * available lists register their objects with OnCreated and unregister the ones they replace. Each
 * Set method writes its backing field first and then calls SendRequest, so the getter shows the
 * requested value at once, and these methods do not restore the old value when onError runs. On
 * disconnect every list is emptied and the active devices are cleared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    /// <summary>
    /// Client-side mirror of the endpoint's media devices and media settings. The device lists are
    /// refreshed by the endpoint's device notifications; Set* methods store the value locally and
    /// send it to the engine.
    /// </summary>
    public class MediaControls : RmepObject
    {
        /// <summary>
        /// Every list starts empty, so the getters never return null before the first device
        /// notification. Updates assign a whole new list instead of changing this one, so a
        /// ReadOnlyCollection taken earlier keeps wrapping the old list.
        /// </summary>
        private List<Device> _availableVideoInputDevices = new List<Device>();
        private List<Device> _availableAudioInputDevices = new List<Device>();
        private List<Device> _availableAudioOutputDevices = new List<Device>();
        private List<Device> _availableAudioRingingDevices = new List<Device>();
        /// <summary>
        /// The prioritized lists hold their own Device objects in the order the engine sent them.
        /// These are built with register false, so the same physical device appears here as a
        /// separate object from the one in the matching available list.
        /// </summary>
        private List<Device> _prioritizedVideoInputDevices = new List<Device>();
        private List<Device> _prioritizedAudioInputDevices = new List<Device>();
        private List<Device> _prioritizedAudioOutputDevices = new List<Device>();
        private List<Device> _prioritizedAudioRingingDevices = new List<Device>();
        /// <summary>
        /// Rebuilt only by UpdateAvailableHIDControls, which always registers the new controls and
        /// unregisters the old ones.
        /// </summary>
        private List<HIDControl> _availableHIDControls = new List<HIDControl>();

        /// <summary>
        /// WindowHandles receives this instance, so each MediaControls has its own WindowHandles;
        /// Owner is assigned before it is created.
        /// </summary>
        public MediaControls(Endpoint owner)
        {
            Owner = owner;
            WindowHandles = new WindowHandles(this);
        }

        internal void OnCreated()
        {
        }

        /// <summary>
        /// Unregisters only this object. Devices and HID controls stay registered until
        /// CleanupDevicesOnDisconnected or a later update empties the lists.
        /// </summary>
        internal void OnRemoved()
        {
            RemoveFromGlobalRegistries();
        }

        public Endpoint Owner { get; internal set; }

        public WindowHandles WindowHandles { get; internal set; }

        #region --- devices ---

        /// <summary>
        /// Each call returns a new read-only wrapper over whichever list the field holds at that
        /// moment; callers cannot add or remove entries through it.
        /// </summary>
        public ReadOnlyCollection<Device> AvailableVideoInputDevices { get { return _availableVideoInputDevices.AsReadOnly(); } }
        public ReadOnlyCollection<Device> AvailableAudioInputDevices { get { return _availableAudioInputDevices.AsReadOnly(); } }
        public ReadOnlyCollection<Device> AvailableAudioOutputDevices { get { return _availableAudioOutputDevices.AsReadOnly(); } }
        public ReadOnlyCollection<Device> AvailableAudioRingingDevices { get { return _availableAudioRingingDevices.AsReadOnly(); } }
        public ReadOnlyCollection<Device> PrioritizedVideoInputDevices { get { return _prioritizedVideoInputDevices.AsReadOnly(); } }
        public ReadOnlyCollection<Device> PrioritizedAudioInputDevices { get { return _prioritizedAudioInputDevices.AsReadOnly(); } }
        public ReadOnlyCollection<Device> PrioritizedAudioOutputDevices { get { return _prioritizedAudioOutputDevices.AsReadOnly(); } }
        public ReadOnlyCollection<Device> PrioritizedAudioRingingDevices { get { return _prioritizedAudioRingingDevices.AsReadOnly(); } }
        public ReadOnlyCollection<HIDControl> AvailableHIDControls { get { return _availableHIDControls.AsReadOnly(); } }

        /// <summary>
        /// These are changed only through the internal setters and are set to null on disconnect.
        /// SetPreferredDevice sends a request but does not touch them.
        /// </summary>
        public Device ActiveVideoInput { get; internal set; }
        public Device ActiveAudioInput { get; internal set; }
        public Device ActiveAudioOutput { get; internal set; }
        public Device ActiveRingingDevice { get; internal set; }

        /// <summary>
        /// The available lists pass register true. For example, with three old devices and two
        /// incoming attributes, all three old Device objects get OnRemoved and the two new ones get
        /// OnCreated.
        /// </summary>
        internal void UpdateAvailableVideoInputDevices(List<DeviceAttributes> values) { _availableVideoInputDevices = ReplaceDevices(_availableVideoInputDevices, values, true); }
        internal void UpdateAvailableAudioInputDevices(List<DeviceAttributes> values) { _availableAudioInputDevices = ReplaceDevices(_availableAudioInputDevices, values, true); }
        internal void UpdateAvailableAudioOutputDevices(List<DeviceAttributes> values) { _availableAudioOutputDevices = ReplaceDevices(_availableAudioOutputDevices, values, true); }
        internal void UpdateAvailableAudioRingingDevices(List<DeviceAttributes> values) { _availableAudioRingingDevices = ReplaceDevices(_availableAudioRingingDevices, values, true); }
        internal void UpdatePrioritizedVideoInputDevices(List<DeviceAttributes> values) { _prioritizedVideoInputDevices = ReplaceDevices(_prioritizedVideoInputDevices, values, false); }
        internal void UpdatePrioritizedAudioInputDevices(List<DeviceAttributes> values) { _prioritizedAudioInputDevices = ReplaceDevices(_prioritizedAudioInputDevices, values, false); }
        internal void UpdatePrioritizedAudioOutputDevices(List<DeviceAttributes> values) { _prioritizedAudioOutputDevices = ReplaceDevices(_prioritizedAudioOutputDevices, values, false); }
        internal void UpdatePrioritizedAudioRingingDevices(List<DeviceAttributes> values) { _prioritizedAudioRingingDevices = ReplaceDevices(_prioritizedAudioRingingDevices, values, false); }

        /// <summary>
        /// Builds new Device objects for the list. Only the available lists register their devices
        /// (and unregister the ones they replace), so the Device class registry holds one object per
        /// present device; the prioritized lists hold unregistered copies in the engine's order.
        /// </summary>
        private List<Device> ReplaceDevices(List<Device> old, List<DeviceAttributes> values, bool register)
        {
            // The old objects are unregistered before any new ones are created. New objects are
            // built even when a UniqueId is unchanged, so Device identity changes on every update,
            // and a caller still holding an old Device holds a removed object.
            if (register)
                foreach (Device device in old)
                    device.OnRemoved();
            List<Device> devices = new List<Device>();
            foreach (DeviceAttributes a in values)
            {
                // Every attribute is copied field by field. The new Device gets this MediaControls
                // as its owner, not the endpoint.
                Device device = new Device(this)
                {
                    Type = a.Type, UniqueId = a.UniqueId, Name = a.Name, IsAvailable = a.IsAvailable,
                    IsDefaultDevice = a.IsDefaultDevice, IsDefaultCommunicationsDevice = a.IsDefaultCommunicationsDevice,
                    DriverVersion = a.DriverVersion, Priority = a.Priority, CompositeIdentifier = a.CompositeIdentifier,
                    CompositeDeviceName = a.CompositeDeviceName, UVCVersion = a.UVCVersion
                };
                if (register)
                    device.OnCreated();
                devices.Add(device);
            }
            // The caller stores this new list in the field, replacing the old one; empty values
            // yield an empty list.
            return devices;
        }

        /// <summary>
        /// Works like ReplaceDevices with register true; an empty values list removes every
        /// control.
        /// </summary>
        internal void UpdateAvailableHIDControls(List<HIDControlAttributes> values)
        {
            // The old controls are unregistered first, so the registry never holds the old and new
            // objects for a control at the same time.
            foreach (HIDControl control in _availableHIDControls)
                control.OnRemoved();
            List<HIDControl> controls = new List<HIDControl>();
            foreach (HIDControlAttributes a in values)
            {
                HIDControl control = new HIDControl(this) { CompositeIdentifier = a.CompositeIdentifier, CompositeDeviceName = a.CompositeDeviceName, UCQ = a.UCQ, Capabilities = a.Capabilities };
                control.OnCreated();
                controls.Add(control);
            }
            _availableHIDControls = controls;
        }

        /// <summary>
        /// Devices and HID controls of a lost connection are unregistered and dropped; no events are
        /// raised for them.
        /// </summary>
        [RmepOnDisconnectedHandler(notificationOrder = NotificationOrder.GLOBAL)]
        internal void CleanupDevicesOnDisconnected()
        {
            // One empty list is shared by all eight calls; this works because ReplaceDevices only
            // iterates values and never stores it.
            List<DeviceAttributes> none = new List<DeviceAttributes>();
            UpdateAvailableVideoInputDevices(none);
            UpdateAvailableAudioInputDevices(none);
            UpdateAvailableAudioOutputDevices(none);
            UpdateAvailableAudioRingingDevices(none);
            // The prioritized lists pass register false, so their dropped objects get no OnRemoved
            // call; they were never registered.
            UpdatePrioritizedVideoInputDevices(none);
            UpdatePrioritizedAudioInputDevices(none);
            UpdatePrioritizedAudioOutputDevices(none);
            UpdatePrioritizedAudioRingingDevices(none);
            UpdateAvailableHIDControls(new List<HIDControlAttributes>());
            // Cleared after the lists are emptied, so no active device remains once the connection
            // is gone.
            ActiveVideoInput = ActiveAudioInput = ActiveAudioOutput = ActiveRingingDevice = null;
        }

        /// <summary>
        /// Asks the engine to use the device for the given role; a null device sends the role alone.
        /// The active device changes when the engine reports its selection.
        /// </summary>
        public void SetPreferredDevice(DVDeviceType type, Device device, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // The role is always sent. With a null device, device_Type and device_UniqueId are
            // left at the payload's defaults.
            var request = new MediaControlsMethods.SetPreferredDevice { type = type };
            if (device != null)
            {
                request.device_Type = device.Type;
                request.device_UniqueId = device.UniqueId;
            }
            // No local state changes here; the active device follows only the engine's report.
            SendRequest(request, onSuccess, onError);
        }

        public void SimulateDevices(bool videoInput, bool audioInput, bool audioOutput, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // Sends the three flags as given and keeps no local copy of them.
            SendRequest(new MediaControlsMethods.SimulateDevices { videoInput = videoInput, audioInput = audioInput, audioOutput = audioOutput }, onSuccess, onError);
        }

        #endregion

        #region --- volumes and mute ---

        /// <summary>
        /// Every Set method in these regions follows the same pattern: store the value, then send
        /// it. The value is not range-checked here. The internal setter changes the field without
        /// sending a request.
        /// </summary>
        private int _audioInputVolume;
        public int AudioInputVolume { get { return _audioInputVolume; } internal set { _audioInputVolume = value; } }
        public void SetAudioInputVolume(int value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            _audioInputVolume = value;
            SendRequest(new MediaControlsMethods.SetAudioInputVolume { AudioInputVolume = value }, onSuccess, onError);
        }

        private int _audioOutputVolume;
        public int AudioOutputVolume { get { return _audioOutputVolume; } internal set { _audioOutputVolume = value; } }
        public void SetAudioOutputVolume(int value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            _audioOutputVolume = value;
            SendRequest(new MediaControlsMethods.SetAudioOutputVolume { AudioOutputVolume = value }, onSuccess, onError);
        }

        private int _ringingVolume;
        public int RingingVolume { get { return _ringingVolume; } internal set { _ringingVolume = value; } }
        public void SetRingingVolume(int value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            _ringingVolume = value;
            SendRequest(new MediaControlsMethods.SetRingingVolume { RingingVolume = value }, onSuccess, onError);
        }

        /// <summary>
        /// Used by GetAudioMainOutputVolume to deliver the volume read from the reply.
        /// </summary>
        public delegate void GetAudioMainOutputVolumeSuccessHandler(RmepObject sender, int result);
        public void GetAudioMainOutputVolume(GetAudioMainOutputVolumeSuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // The reply object is cast to GetAudioMainOutputVolumeReply, so a reply of any other
            // type throws InvalidCastException inside the callback. The volume is read even when
            // onSuccess is null, and the sender passed on is this object.
            SendRequestGetResultInternal(new MediaControlsMethods.GetAudioMainOutputVolume(), (sender, reply) =>
            {
                var result = ((MediaControlsMethods.GetAudioMainOutputVolumeReply)reply).GetAudioMainOutputVolume;
                if (onSuccess != null)
                    onSuccess(this, result);
            }, onError);
        }

        /// <summary>
        /// As with the volumes, AudioMute reports the requested value immediately, before the
        /// engine answers.
        /// </summary>
        private bool _audioMute;
        public bool AudioMute { get { return _audioMute; } internal set { _audioMute = value; } }
        public void SetAudioMute(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            _audioMute = value;
            SendRequest(new MediaControlsMethods.SetAudioMute { AudioMute = value }, onSuccess, onError);
        }

        private bool _videoMute;
        public bool VideoMute { get { return _videoMute; } internal set { _videoMute = value; } }
        public void SetVideoMute(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            _videoMute = value;
            SendRequest(new MediaControlsMethods.SetVideoMute { VideoMute = value }, onSuccess, onError);
        }

        /// <summary>
        /// Stored and sent in the same way; this applies to calls started after the change.
        /// </summary>
        private bool _startCallsWithVideoMuteOn;
        public bool StartCallsWithVideoMuteOn { get { return _startCallsWithVideoMuteOn; } internal set { _startCallsWithVideoMuteOn = value; } }
        public void SetStartCallsWithVideoMuteOn(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            _startCallsWithVideoMuteOn = value;
            SendRequest(new MediaControlsMethods.SetStartCallsWithVideoMuteOn { StartCallsWithVideoMuteOn = value }, onSuccess, onError);
        }

        /// <summary>
        /// Same store-then-send pattern as the mute flags.
        /// </summary>
        private bool _enableAudioInputLevel;
        public bool EnableAudioInputLevel { get { return _enableAudioInputLevel; } internal set { _enableAudioInputLevel = value; } }
        public void SetEnableAudioInputLevel(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            _enableAudioInputLevel = value;
            SendRequest(new MediaControlsMethods.SetEnableAudioInputLevel { EnableAudioInputLevel = value }, onSuccess, onError);
        }

        #endregion

        #region --- audio processing ---

        /// <summary>
        /// The stored flag reflects only what was last set or written through the internal setter.
        /// </summary>
        private bool _defaultAcousticEchoCancellation;
        public bool DefaultAcousticEchoCancellation { get { return _defaultAcousticEchoCancellation; } internal set { _defaultAcousticEchoCancellation = value; } }
        public void SetDefaultAcousticEchoCancellation(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            _defaultAcousticEchoCancellation = value;
            SendRequest(new MediaControlsMethods.SetDefaultAcousticEchoCancellation { DefaultAcousticEchoCancellation = value }, onSuccess, onError);
        }

        private bool _defaultMicrophoneGainControl;
        public bool DefaultMicrophoneGainControl { get { return _defaultMicrophoneGainControl; } internal set { _defaultMicrophoneGainControl = value; } }
        public void SetDefaultMicrophoneGainControl(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            _defaultMicrophoneGainControl = value;
            SendRequest(new MediaControlsMethods.SetDefaultMicrophoneGainControl { DefaultMicrophoneGainControl = value }, onSuccess, onError);
        }

        /// <summary>
        /// Unlike SetDefaultAcousticEchoCancellation, this keeps no local field, so
        /// DefaultAcousticEchoCancellation does not change when it is called.
        /// </summary>
        public void SetAECDefault(bool enable, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequest(new MediaControlsMethods.SetAECDefault { enable = enable }, onSuccess, onError);
        }

        #endregion

        #region --- video ---

        /// <summary>
        /// Stored locally before the request, like the other settings.
        /// </summary>
        private DVVideoRenderingMode _videoRenderingMode;
        public DVVideoRenderingMode VideoRenderingMode { get { return _videoRenderingMode; } internal set { _videoRenderingMode = value; } }
        public void SetVideoRenderingMode(DVVideoRenderingMode value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            _videoRenderingMode = value;
            SendRequest(new MediaControlsMethods.SetVideoRenderingMode { VideoRenderingMode = value }, onSuccess, onError);
        }

        private bool _centerRemoteVideo;
        public bool CenterRemoteVideo { get { return _centerRemoteVideo; } internal set { _centerRemoteVideo = value; } }
        public void SetCenterRemoteVideo(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            _centerRemoteVideo = value;
            SendRequest(new MediaControlsMethods.SetCenterRemoteVideo { CenterRemoteVideo = value }, onSuccess, onError);
        }

        private bool _cropVideoTo16X9;
        public bool CropVideoTo16X9 { get { return _cropVideoTo16X9; } internal set { _cropVideoTo16X9 = value; } }
        public void SetCropVideoTo16X9(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            _cropVideoTo16X9 = value;
            SendRequest(new MediaControlsMethods.SetCropVideoTo16X9 { CropVideoTo16X9 = value }, onSuccess, onError);
        }

        /// <summary>
        /// The capture source methods below send their argument as is and keep no local state; the
        /// window handle is an int here.
        /// </summary>
        public void SetVideoMonitorCapture(int nMonitor, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequest(new MediaControlsMethods.SetVideoMonitorCapture { nMonitor = nMonitor }, onSuccess, onError);
        }

        public void SetVideoWindowCapture(int hWnd, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequest(new MediaControlsMethods.SetVideoWindowCapture { hWnd = hWnd }, onSuccess, onError);
        }

        /// <summary>
        /// The path is passed to the engine unchanged; null or empty strings are not checked.
        /// </summary>
        public void SetVideoSourceFile(string videoFile, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequest(new MediaControlsMethods.SetVideoSourceFile { videoFile = videoFile }, onSuccess, onError);
        }

        public void SetAudioSourceFile(string audioFile, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequest(new MediaControlsMethods.SetAudioSourceFile { audioFile = audioFile }, onSuccess, onError);
        }

        public void PlaybackTestAudio(string fileName, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequest(new MediaControlsMethods.PlaybackTestAudio { fileName = fileName }, onSuccess, onError);
        }

        #endregion

        #region --- ringing and device display ---

        /// <summary>
        /// Stored before sending; RingtoneFile can be null until it is set.
        /// </summary>
        private string _ringtoneFile;
        public string RingtoneFile { get { return _ringtoneFile; } internal set { _ringtoneFile = value; } }
        public void SetRingtoneFile(string value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            _ringtoneFile = value;
            SendRequest(new MediaControlsMethods.SetRingtoneFile { RingtoneFile = value }, onSuccess, onError);
        }

        /// <summary>
        /// StartRinging and StopRinging send empty payloads and track no ringing state locally.
        /// </summary>
        public void StartRinging(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequest(new MediaControlsMethods.StartRinging(), onSuccess, onError);
        }

        public void StopRinging(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequest(new MediaControlsMethods.StopRinging(), onSuccess, onError);
        }

        /// <summary>
        /// Stored and sent like the other settings.
        /// </summary>
        private DVNewDevicePriorityPolicy _newDevicePriorityPolicy;
        public DVNewDevicePriorityPolicy NewDevicePriorityPolicy { get { return _newDevicePriorityPolicy; } internal set { _newDevicePriorityPolicy = value; } }
        public void SetNewDevicePriorityPolicy(DVNewDevicePriorityPolicy value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            _newDevicePriorityPolicy = value;
            SendRequest(new MediaControlsMethods.SetNewDevicePriorityPolicy { NewDevicePriorityPolicy = value }, onSuccess, onError);
        }

        /// <summary>
        /// Both arguments go into one payload; nothing is stored locally.
        /// </summary>
        public void SetDeviceDisplayPresence(DVDeviceDisplayPresence presence, string presenceString, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequest(new MediaControlsMethods.SetDeviceDisplayPresence { presence = presence, presenceString = presenceString }, onSuccess, onError);
        }

        /// <summary>
        /// The string type and text are sent together; nothing is stored locally.
        /// </summary>
        public void SetDeviceDisplayString(DVDeviceDisplayStringType stringType, string displayString, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequest(new MediaControlsMethods.SetDeviceDisplayString { stringType = stringType, displayString = displayString }, onSuccess, onError);
        }

        #endregion
    }
}
