/*
 * Request payloads for engine-wide media settings which, unlike the call payloads, name no call.
 * Most structs carry a single value named after the property they set and are tagged by
 * RmepPayload with a request name. GetAudioMainOutputVolumeReply is the only reply here and
 * returns the volume as an int. A few requests group several values, such as a display presence
 * with its string, or three device-simulation flags.
 */
using System;
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.MediaControlsMethods
{
    // MediaControls RMEP Method Calls

    [RmepPayload(reply = "IMediaControls_GetAudioMainOutputVolume")]
    public struct GetAudioMainOutputVolumeReply
    {
        public int GetAudioMainOutputVolume;
    }

    [RmepPayload(request = "IMediaControls_PlaybackTestAudio")]
    public struct PlaybackTestAudio
    {
        public string fileName;
    }
    [RmepPayload(request = "IMediaControls_SetAECDefault")]
    public struct SetAECDefault
    {
        /// <summary>
        /// SetAECDefault and SetDefaultAcousticEchoCancellation each carry one bool but use
        /// different request names, so they are distinct messages.
        /// </summary>
        public bool enable;
    }

    [RmepPayload(request = "IMediaControls_AudioInputVolume")]
    public struct SetAudioInputVolume
    {
        /// <summary>
        /// Volumes are plain ints, and the struct enforces no range on them.
        /// </summary>
        public int AudioInputVolume;
    }

    [RmepPayload(request = "IMediaControls_AudioMute")]
    public struct SetAudioMute
    {
        public bool AudioMute;
    }

    [RmepPayload(request = "IMediaControls_AudioOutputVolume")]
    public struct SetAudioOutputVolume
    {
        public int AudioOutputVolume;
    }

    [RmepPayload(request = "IMediaControls_SetAudioSourceFile")]
    public struct SetAudioSourceFile
    {
        /// <summary>
        /// Audio and video source files are set by separate requests, each carrying one file-name
        /// string.
        /// </summary>
        public string audioFile;
    }

    [RmepPayload(request = "IMediaControls_CenterRemoteVideo")]
    public struct SetCenterRemoteVideo
    {
        public bool CenterRemoteVideo;
    }
    [RmepPayload(request = "IMediaControls_CropVideoTo16X9")]
    public struct SetCropVideoTo16X9
    {
        public bool CropVideoTo16X9; 
    }
    [RmepPayload(request = "IMediaControls_DefaultAcousticEchoCancellation")]
    public struct SetDefaultAcousticEchoCancellation
    {
        public bool DefaultAcousticEchoCancellation;
    }

    [RmepPayload(request = "IMediaControls_DefaultMicrophoneGainControl")]
    public struct SetDefaultMicrophoneGainControl
    {
        public bool DefaultMicrophoneGainControl;
    }

    [RmepPayload(request = "IMediaControls_SetDeviceDisplayPresence")]
    public struct SetDeviceDisplayPresence
    {
        /// <summary>
        /// The presence enum travels with a free-form presenceString. String is the same type as
        /// string.
        /// </summary>
        public DVDeviceDisplayPresence presence;
        public String presenceString;
    }

    [RmepPayload(request = "IMediaControls_SetDeviceDisplayString")]
    public struct SetDeviceDisplayString
    {
        public DVDeviceDisplayStringType stringType;
        public String displayString;
    }

    [RmepPayload(request = "IMediaControls_EnableAudioInputLevel")]
    public struct SetEnableAudioInputLevel
    {
        public bool EnableAudioInputLevel;
    }

    [RmepPayload(request = "IMediaControls_NewDevicePriorityPolicy")]
    public struct SetNewDevicePriorityPolicy
    {
        public DVNewDevicePriorityPolicy NewDevicePriorityPolicy;
    }

    [RmepPayload(request = "IMediaControls_SetPreferredDevice")]
    public struct SetPreferredDevice
    {
        /// <summary>
        /// SetPreferredDevice has two DVDeviceType fields. type is not nullable, while device_Type
        /// is nullable and pairs with device_UniqueId as it does elsewhere.
        /// </summary>
        public DVDeviceType type;
        public DVDeviceType? device_Type;
        public string device_UniqueId;
    }

    [RmepPayload(request = "IMediaControls_RingingVolume")]
    public struct SetRingingVolume
    {
        /// <summary>
        /// RingingVolume is an int separate from the input and output volumes.
        /// </summary>
        public int RingingVolume;
    }

    [RmepPayload(request = "IMediaControls_RingtoneFile")]
    public struct SetRingtoneFile
    {
        public string RingtoneFile;
    }

    [RmepPayload(request = "IMediaControls_StartCallsWithVideoMuteOn")]
    public struct SetStartCallsWithVideoMuteOn
    {
        public bool StartCallsWithVideoMuteOn;
    }

    [RmepPayload(request = "IMediaControls_SetVideoMonitorCapture")]
    public struct SetVideoMonitorCapture
    {
        public int nMonitor;
    }

    [RmepPayload(request = "IMediaControls_VideoMute")]
    public struct SetVideoMute
    {
        public bool VideoMute;
    }

    [RmepPayload(request = "IMediaControls_VideoRenderingMode")]
    public struct SetVideoRenderingMode
    {
        public DVVideoRenderingMode VideoRenderingMode;
    }

    [RmepPayload(request = "IMediaControls_SetVideoSourceFile")]
    public struct SetVideoSourceFile
    {
        public string videoFile;
    }
    [RmepPayload(request = "IMediaControls_SetVideoWindowCapture")]
    public struct SetVideoWindowCapture
    {
        /// <summary>
        /// The window is passed as an int, whereas the call payloads hold window handles as IntPtr.
        /// </summary>
        public int hWnd;
    }

    [RmepPayload(request = "IMediaControls_SimulateDevices")]
    public struct SimulateDevices
    {
        /// <summary>
        /// The three flags are independent, so one message can request any mix of video input,
        /// audio input and audio output.
        /// </summary>
        public bool videoInput;
        public bool audioInput;
        public bool audioOutput;
    }
}
