/*
 * Request payloads for operations on a single media call. Every struct is tagged by RmepPayload
 * with a request name and starts with CallID, which picks the call the request applies to. The
 * remaining fields carry the arguments. Most setters hold one value named after the property they
 * set. A few group related values, such as a device type with its id, or a port range. The structs
 * hold data only, so nothing here enforces an order between requests.
 */
using System;
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.MediaCallMethods
{
    // MediaCall RMEP Method Calls

    [RmepPayload(request = "IMediaCall_FinishTransaction")]
    public struct FinishTransaction
    {
        public string CallID;
    }

    [RmepPayload(request = "IMediaCall_Hangup")]
    public struct Hangup
    {
        public string CallID;
    }

    [RmepPayload(request = "IMediaCall_PrepareAnswer")]
    public struct PrepareAnswer
    {
        public string CallID;
        /// <summary>
        /// PrepareAnswer takes the remote SDP offer as text, with final and startICEProbing flags.
        /// If left unset, these default to null and false.
        /// </summary>
        public bool final;
        public bool startICEProbing;
        public string sdpOffer;
    }

    [RmepPayload(request = "IMediaCall_PrepareOffer")]
    public struct PrepareOffer
    {
        public string CallID;
    }

    [RmepPayload(request = "IMediaCall_ProcessAnswer")]
    public struct ProcessAnswer
    {
        public string CallID;
        /// <summary>
        /// ProcessAnswer holds the SDP answer text together with its remoteTag and a final flag.
        /// </summary>
        public string remoteTag;
        public bool final;
        public string sdpAnswer;
    }

    [RmepPayload(request = "IMediaCall_Remove")]
    public struct Remove
    {
        public string CallID;
    }

    [RmepPayload(request = "IMediaCall_SendDTMFTone")]
    public struct SendDTMFTone
    {
        public string CallID;
        /// <summary>
        /// The tone is given as a single DTMFDigit value per request.
        /// </summary>
        public DTMFDigit digit;
    }

    [RmepPayload(request = "IMediaCall_AllowAudio")]
    public struct SetAllowAudio
    {
        public string CallID;
        /// <summary>
        /// SetAllowAudio and SetAllowVideo switch a medium with a bool, while SetAllowedAudioMode
        /// and SetAllowedVideoMode pass a DVMediaMode. The two pairs use separate request names.
        /// </summary>
        public bool AllowAudio;
    }

    [RmepPayload(request = "IMediaCall_AllowedAudioMode")]
    public struct SetAllowedAudioMode
    {
        public string CallID;
        public DVMediaMode AllowedAudioMode;
    }

    [RmepPayload(request = "IMediaCall_AllowVideo")]
    public struct SetAllowVideo
    {
        public string CallID;
        public bool AllowVideo;
    }

    [RmepPayload(request = "IMediaCall_AllowedVideoMode")]
    public struct SetAllowedVideoMode
    {
        public string CallID;
        public DVMediaMode AllowedVideoMode;
    }

    [RmepPayload(request = "IMediaCall_SetAudioMediaSource")]
    public struct SetAudioMediaSource
    {
        public string CallID;
        /// <summary>
        /// The audio source is named by its id and file name together, the same pair the
        /// media-source payloads use.
        /// </summary>
        public string audioSource_ID;
        public string audioSource_FileName;
    }

    [RmepPayload(request = "IMediaCall_SetAudioPortRange")]
    public struct SetAudioPortRange
    {
        public string CallID;
        /// <summary>
        /// Both port bounds are plain ints held side by side, and SetVideoPortRange repeats the
        /// same pair for video.
        /// </summary>
        public int minPort;
        public int maxPort;
    }

    [RmepPayload(request = "IMediaCall_BandwidthManagementPolicy")]
    public struct SetBandwidthManagementPolicy
    {
        public string CallID;
        public DVBandwidthManagementPolicy BandwidthManagementPolicy;
    }

    [RmepPayload(request = "IMediaCall_MaximumAudioReceiveBitrate")]
    public struct SetMaximumAudioReceiveBitrate
    {
        public string CallID;
        /// <summary>
        /// Each bitrate limit has its own request, and the value is a bare int whose unit the
        /// struct does not fix.
        /// </summary>
        public int MaximumAudioReceiveBitrate;
    }

    [RmepPayload(request = "IMediaCall_MaximumAudioTransmitBitrate")]
    public struct SetMaximumAudioTransmitBitrate
    {
        public string CallID;
        public int MaximumAudioTransmitBitrate;
    }

    [RmepPayload(request = "IMediaCall_MaximumVideoReceiveBitrate")]
    public struct SetMaximumVideoReceiveBitrate
    {
        public string CallID;
        public int MaximumVideoReceiveBitrate;
    }

    [RmepPayload(request = "IMediaCall_MaximumVideoTransmitBitrate")]
    public struct SetMaximumVideoTransmitBitrate
    {
        public string CallID;
        public int MaximumVideoTransmitBitrate;
    }

    [RmepPayload(request = "IMediaCall_MinimumTransmitBitrate")]
    public struct SetMinimumTransmitBitrate
    {
        public string CallID;
        public int MinimumTransmitBitrate;
    }

    [RmepPayload(request = "IMediaCall_MuteAudioCapture")]
    public struct SetMuteAudioCapture
    {
        public string CallID;
        /// <summary>
        /// Mute is set separately for each direction and medium, each through its own request
        /// carrying a single bool.
        /// </summary>
        public bool MuteAudioCapture;
    }

    [RmepPayload(request = "IMediaCall_MuteAudioPlayback")]
    public struct SetMuteAudioPlayback
    {
        public string CallID;
        public bool MuteAudioPlayback;
    }

    [RmepPayload(request = "IMediaCall_MuteVideoCapture")]
    public struct SetMuteVideoCapture
    {
        public string CallID;
        public bool MuteVideoCapture;
    }

    [RmepPayload(request = "IMediaCall_SetPreferredAudioCaptureDevice")]
    public struct SetPreferredAudioCaptureDevice
    {
        public string CallID;
        /// <summary>
        /// A preferred device is named by a nullable DVDeviceType plus a unique-id string.
        /// OnDeviceSelectionChanged and AddPlaybackDevice use the same pair.
        /// </summary>
        public DVDeviceType? device_Type;
        public string device_UniqueId;
    }

    [RmepPayload(request = "IMediaCall_SetPreferredAudioPlaybackDevice")]
    public struct SetPreferredAudioPlaybackDevice
    {
        public string CallID;
        public DVDeviceType? device_Type;
        public string device_UniqueId;
    }

    [RmepPayload(request = "IMediaCall_PreferredReceiveBitrate")]
    public struct SetPreferredReceiveBitrate
    {
        public string CallID;
        public int PreferredReceiveBitrate;
    }

    [RmepPayload(request = "IMediaCall_SetPreferredVideoCaptureDevice")]
    public struct SetPreferredVideoCaptureDevice
    {
        public string CallID;
        public DVDeviceType? device_Type;
        public string device_UniqueId;
    }

    [RmepPayload(request = "IMediaCall_PreviewWindowHandle")]
    public struct SetPreviewWindowHandle
    {
        public string CallID;
        /// <summary>
        /// IntPtr is pointer-sized, so the window handle keeps its full width in both 32-bit and
        /// 64-bit processes.
        /// </summary>
        public IntPtr PreviewWindowHandle;
    }

    [RmepPayload(request = "IMediaCall_UseDynamicBandwidth")]
    public struct SetUseDynamicBandwidth
    {
        public string CallID;
        public bool UseDynamicBandwidth;
    }

    [RmepPayload(request = "IMediaCall_SetVideoPortRange")]
    public struct SetVideoPortRange
    {
        public string CallID;
        public int minPort;
        public int maxPort;
    }

    [RmepPayload(request = "IMediaCall_SetVideoSubscriptionMode")]
    public struct SetVideoSubscriptionMode
    {
        public string CallID;
        /// <summary>
        /// videoChannel and videoSourceId are ints carried alongside a DVVideoSubcriptionMode, and
        /// OnVideoSubscriptionChanged reports the same three values.
        /// </summary>
        public int videoChannel;
        public DVVideoSubcriptionMode videoSubscriptionMode;
        public int videoSourceId;
    }

    [RmepPayload(request = "IMediaCall_VideoWindowHandle")]
    public struct SetVideoWindowHandle
    {
        /// <summary>
        /// This struct has the same name and fields as the one in IncomingPresentationMethods but a
        /// different request name, so code that imports both namespaces must qualify the type.
        /// </summary>
        public string CallID;
        public IntPtr VideoWindowHandle;
    }
}
