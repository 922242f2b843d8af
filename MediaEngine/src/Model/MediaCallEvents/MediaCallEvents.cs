/*
 * Notification payloads that report changes on one media call. Each struct is tagged by
 * RmepPayload with a notify name rather than a request or reply name. Every struct names its call
 * in call_CallID, while the method payloads use CallID. The fields are plain public data with no
 * logic, so an unset field keeps its default: null for strings and nullable enums, and zero or
 * false otherwise.
 */
using System;
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.MediaCallEvents
{
    // IMediaCall Events

    [RmepPayload(notify = "IMediaCallEvents_OnAudioContributingSourcesChanged")]
    public struct OnAudioContributingSourcesChanged
    {
        public string call_CallID;
        /// <summary>
        /// The contributing sources arrive as one string, not a collection, and timeStamp is also a
        /// string, so neither is parsed here.
        /// </summary>
        public string csrcList;
        public string timeStamp;
    }

    [RmepPayload(notify = "IMediaCallEvents_OnAudioSourceDescriptionChanged")]
    public struct OnAudioSourceDescriptionChanged
    {

        public string call_CallID;
        public int msi;
        public string sourceDescription;
        public string timeStamp;
    }

    [RmepPayload(notify = "IMediaCallEvents_OnDeviceSelectionChanged")]
    public struct OnDeviceSelectionChanged
    {
        public string call_CallID;
        /// <summary>
        /// Each device appears as a nullable type plus a unique-id string, so each pair can carry
        /// null in place of a type.
        /// </summary>
        public DVDeviceType? audioCaptureDevice_Type;
        public string audioCaptureDevice_UniqueId;
        public DVDeviceType? audioPlaybackDevice_Type;
        public string audioPlaybackDevice_UniqueId;
        public DVDeviceType? videoCaptureDevice_Type;
        public string videoCaptureDevice_UniqueId;
        public string audioMediaSource_ID;
        public string audioMediaSource_FileName;
    }

    [RmepPayload(notify = "IMediaCallEvents_OnDominantSpeakerChanged")]
    public struct OnDominantSpeakerChanged
    {
        public string call_CallID;
        public string speakerList;
        public string timeStamp;
    }

    [RmepPayload(notify = "IMediaCallEvents_OnCallState")]
    public struct OnCallState
    {
        public string call_CallID;
        /// <summary>
        /// The offer and answer text sit beside their negotiation state as strings, and the
        /// bitrates are plain ints whose unit the struct does not fix.
        /// </summary>
        public DVMediaCallOfferAnswerState OfferAnswerState;
        public string CurrentOffer;
        public string CurrentAnswer;
        public bool HasVideo;
        public DVMediaMode AudioMode;
        public DVMediaMode VideoMode;
        public int NegotiatedTransmitBitrate;
        public int NegotiatedReceiveBitrate;
        public DVMediaLastError LastError;
        public CallInfo callInfo;
        public BandwidthAllocationState AudioBWAS;
        public BandwidthAllocationState VideoBWAS;
        /// <summary>
        /// Declared as Boolean, which is the same type as bool.
        /// </summary>
        public Boolean isExternalCall;
    }

    [RmepPayload(notify = "IMediaCallEvents_OnUpdatedInfo")]
    public struct OnUpdatedInfo
    {
        public string call_CallID;
        /// <summary>
        /// Carries the same CallInfo type as OnCallState, plus the audio and video QoE text as
        /// separate strings.
        /// </summary>
        public CallInfo callInfo;
        public string QoeXmlAudioMediaLine;
        public string QoeXmlVideoMediaLine;
    }

    [RmepPayload(notify = "IMediaCallEvents_OnVideoContributingSourcesChanged")]
    public struct OnVideoContributingSourcesChanged
    {
        public string call_CallID;
        public string csrcList;
        public string timeStamp;
    }

    [RmepPayload(notify = "IMediaCallEvents_OnVideoIFrameRequested")]
    public struct OnVideoIFrameRequested
    {
        public string call_CallID;
    }

    [RmepPayload(notify = "IMediaCallEvents_OnVideoSourceDescriptionChanged")]
    public struct OnVideoSourceDescriptionChanged
    {
        public string call_CallID;
        public int msi;
        public string sourceDescription;
        public string timeStamp;
    }

    [RmepPayload(notify = "IMediaCallEvents_OnVideoSubscriptionChanged")]
    public struct OnVideoSubscriptionChanged
    {
        public string call_CallID;
        public int videoChannel;
        /// <summary>
        /// The SetVideoSubscriptionMode request has the same channel, mode and source-id fields, so
        /// the two line up field for field.
        /// </summary>
        public DVVideoSubcriptionMode videoSubscriptionMode;
        public int videoSourceId;
    }

    [RmepPayload(notify = "IMediaCallEvents_OnVolumeChanged")]
    public struct OnVolumeChanged
    {
        public string call_CallID;
        public int captureVolume;
        public int playbackVolume;
    }
}
