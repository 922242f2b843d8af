/*
 * Notification payload giving a call's state in one message: state, current and next mode, reason
 * and SIP result code, call info, audio and video modes with their allow and receive flags,
 * requested and negotiated bitrates, and transfer and park details.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallEvents
{
    [RmepPayload(notify = "ICallEvents_OnCallState")]
    public struct OnCallState
    {
        public string call_CallID;
        public DVCallState nState;
        public DVCallMode nMode;
        public DVCallMode nNextMode;
        public DVCallReasonCode reasonCode;
        public int sipResultCode;
        public CallInfo callInfo;
        public bool HasVideo;
        public DVMediaMode AudioMode;
        public DVMediaMode VideoMode;
        public bool LyncEmergencyCall;
        public bool UseRemoteOffer;
        public bool AllowAudio;
        public bool AllowVideo;
        public bool ReceiveAudio;
        public bool ReceiveVideo;
        public DVMediaMode AllowedAudioMode;
        public DVMediaMode AllowedVideoMode;
        /// <summary>
        /// The bitrate fields are plain ints, so one left unset reads as zero, the same as an
        /// explicit zero.
        /// </summary>
        public int MaximumReceiveBitrate;
        public int PreferredReceiveBitrate;
        public int MaximumTransmitBitrate;
        public int MinimumTransmitBitrate;
        public int NegotiatedTransmitBitrate;
        public int NegotiatedReceiveBitrate;
        public string TransferTargetURL;
        public string TransferTargetDisplayName;
        public string ParkOrbit;
        public string ParkRetriever;
    }
}
