namespace MediaEngine.Model {
    using MediaEngine.RMEP;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a multimedia call.  It configures parameters specific to a particular multimedia call.  A <see cref=MediaCall/> is created through <see cref=MediaCalls.AddCall(string)/> or <see cref=MediaCalls.AddCall(MediaCallCreationParameters)/>.
    /// </summary>
    public class MediaCall : RmepObject {
        //Property Variables
        private bool _allowAudio;
        private bool _allowVideo;
        private bool _useDynamicBandwidth;
        private DVMediaMode _allowedAudioMode;
        private DVMediaMode _allowedVideoMode;
        private int _preferredReceiveBitrate;
        private int _minimumTransmitBitrate;
        private bool _muteAudioCapture;
        private bool _muteAudioPlayback;
        private bool _muteVideoCapture;
        private int _maximumAudioTransmitBitrate;
        private int _maximumVideoTransmitBitrate;
        private int _maximumAudioReceiveBitrate;
        private int _maximumVideoReceiveBitrate;
        private DVBandwidthManagementPolicy _bandwidthManagementPolicy;
        private IntPtr _videoWindowHandle;
        private IntPtr _previewWindowHandle;

        #region Constructor

        /// <summary>
        /// Represents a multimedia call.  It configures parameters specific to a particular multimedia call.  A <see cref=MediaCall/> is created through <see cref=MediaCalls.AddCall(string)/> or <see cref=MediaCalls.AddCall(MediaCallCreationParameters)/>.
        /// </summary>
        public MediaCall(MediaCalls owner) {
            // CallInfo starts as an empty object, so it is never null before the first
            // notification arrives; later notifications may replace it.
            Owner = owner;
            CallInfo = new CallInfo();
        }

        /// <summary>
        /// The call is registered under its CallID, so CallID must already be set when this runs.
        /// </summary>
        internal void OnCreated() {
            AddToClassRegistry();
        }

        /// <summary>
        /// The call is taken out of the class registry before the global ones, and both removals
        /// use the current CallID.
        /// </summary>
        internal void OnRemoved() {
            RemoveFromClassRegistry();
            RemoveFromGlobalRegistries();
        }

        #endregion

        #region Class Registry

        /// <summary>
        /// The registry is static and shared by all calls, so a second call with the same CallID
        /// replaces the first entry instead of failing.
        /// </summary>
        private void AddToClassRegistry() {
            string key = CallID;
            _registry[key] = this;
        }

        /// <summary>
        /// Removal is keyed by CallID alone, so if another call has since been registered under the
        /// same id, that newer entry is removed.
        /// </summary>
        private void RemoveFromClassRegistry() {
            string key = CallID;
            _registry.Remove(key);
        }

        /// <summary>
        /// This returns null for an unknown key rather than throwing, so callers must check for
        /// null.
        /// </summary>
        internal static MediaCall FindInClassRegistry(string key) {

            if (!_registry.ContainsKey(key))
                return null;

            return _registry[key];
        }

        /// <summary>
        /// This dictionary is static and not locked, so concurrent registration and lookup rely on
        /// callers to serialize access.
        /// </summary>
        private static Dictionary<string, MediaCall> _registry = new Dictionary<string, MediaCall>();

        #endregion

        /// <summary>
        /// The collection of calls that owns this call.
        /// </summary>
        public MediaCalls Owner { get; internal set; }

        #region Methods

        /// <summary>
        /// Constructs a local session description. The description contains descriptions for all media lines that the call should participate in. Once you construct an offer you should send it to the remote party for answer.  The SIP user agent provides you with an answer in a form of a SDP. Use this SDP as an input for MediaCall.ProcessAnswer method.
        /// </summary>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para> <b>Example</b> to invoke a method of the class:</para>
        /// <para>prepareOffer()</para>
        public void PrepareOffer(SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            // This sends only the CallID; the resulting offer arrives later through OnCallState
            // and is read from CurrentOffer.
            MediaCallMethods.PrepareOffer p = new MediaCallMethods.PrepareOffer();
            p.CallID = CallID;
            SendRequest(p, onSuccess, onError);

        }

        /// <summary>
        /// Processes a local session description based on an answer received from the remote party.
        /// </summary>
        /// <param name=remoteTag/>
        /// <param name=final/>
        /// <param name=sdpAnswer/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para> <b>Example</b> to invoke a method of the class:</para>
        /// <para>processAnswer(remoteTag, final, sdpAnswer)</para>
        public void ProcessAnswer(string remoteTag, bool final, string sdpAnswer, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            // Local state is not updated here; OfferAnswerState and CurrentAnswer change only when
            // the engine reports them through OnCallState.
            MediaCallMethods.ProcessAnswer p = new MediaCallMethods.ProcessAnswer();
            p.CallID = CallID;
            p.remoteTag = remoteTag;
            p.final = final;
            p.sdpAnswer = sdpAnswer;
            SendRequest(p, onSuccess, onError);
        }

        /// <summary>
        /// Updates the local session description based on an offer received from the remote party.
        /// </summary>
        /// <param name=final/>
        /// <param name=startICEProbing/>
        /// <param name=sdpOffer/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para> <b>Example</b> to invoke a method of the class:</para>
        /// <para>prepareAnswer(final, startICEProbing, sdpOffer)</para>
        public void PrepareAnswer(bool final, bool startICEProbing, string sdpOffer, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            // The SDP offer is forwarded as given, and the local properties change only on a later
            // OnCallState notification.
            MediaCallMethods.PrepareAnswer p = new MediaCallMethods.PrepareAnswer();
            p.CallID = CallID;
            p.final = final;
            p.startICEProbing = startICEProbing;
            p.sdpOffer = sdpOffer;
            SendRequest(p, onSuccess, onError);
        }

        /// <summary>
        /// Notifies the Media Engine that the transaction can be closed.  This method may be implemented or not, depending on the type of calls being accomplished.
        /// </summary>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para> <b>Example</b> to invoke a method of the class:</para>
        /// <para>finishTransaction()</para>
        public void FinishTransaction(SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            // This only forwards the CallID; no local state is changed.
            MediaCallMethods.FinishTransaction p = new MediaCallMethods.FinishTransaction();
            p.CallID = CallID;
            SendRequest(p, onSuccess, onError);
        }

        /// <summary>
        /// Sends a DTMF tone to the remote party.
        /// </summary>
        /// <param name=digit/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para> <b>Example</b> to invoke a method of the class:</para>
        /// <para>sendDTMFTone(digit)</para>
        public void SendDTMFTone(DTMFDigit digit, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            // The digit is sent as given, and the result is reported only through the callbacks.
            MediaCallMethods.SendDTMFTone p = new MediaCallMethods.SendDTMFTone();
            p.CallID = CallID;
            p.digit = digit;
            SendRequest(p, onSuccess, onError);
        }

        /// <summary>
        /// Terminates the multimedia call.  All associated media endpoints are shut down, all memory allocations are freed and all devices are released.
        /// </summary>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para> <b>Example</b> to invoke a method of the class:</para>
        /// <para>hangup()</para>
        public void Hangup(SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            // Hangup does not touch the class registry; the entry is dropped only through
            // OnRemoved.
            MediaCallMethods.Hangup p = new MediaCallMethods.Hangup();
            p.CallID = CallID;
            SendRequest(p, onSuccess, onError);
        }

        /// <summary>
        /// Removes all resources allocated for the given instance of multimedia call.
        /// </summary>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para> <b>Example</b> to invoke a method of the class:</para>
        /// <para>remove()</para>
        public void Remove(SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            // This only sends the request; the call stays in the registries until OnRemoved runs.
            MediaCallMethods.Remove p = new MediaCallMethods.Remove();
            p.CallID = CallID;
            SendRequest(p, onSuccess, onError);
        }

        #endregion

        #region Properties

        /// <summary>
        /// String representation that uniquely identifies the multimedia call instance on the local host. 
        /// </summary>
        /// <para> <b>Example</b> to retrieve property values:</para>
        /// <para>GetCallID</para>
        /// <para_Net><b>.Net Usage</b>Use the <see cref=MediaCalls.AddCall/> method. This method can return a <see cref=MediaCall/> that has a callID that was previously removed. If this is possible in your application, you will want to check the <see cref=OfferAnswerState/> to ignore the old offer and answer.</para_Net>
        public string CallID { get; internal set; }
        /// <summary>
        /// Gets the current state of multimedia call offer/answer negotiation. 
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// GetOfferAnswerState
        /// </para>
        public DVMediaCallOfferAnswerState OfferAnswerState { get; internal set; }
        /// <summary>
        /// Gets the current SDP offer. 
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// GetCurrentOffer
        /// </para>
        public string CurrentOffer { get; internal set; }
        /// <summary>
        /// Gets the current SDP answer. 
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// GetCurrentAnswer
        /// </para>
        public string CurrentAnswer { get; internal set; }
        /// <summary>
        /// HasVideo returns True if the current offer contains an active video stream. Returns False if there is no active video stream. Always returns False if CurrentOffer is empty.<para/>
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetHasVideo
        /// </para>
        public bool HasVideo { get; internal set; }
        /// <summary>
        /// Gets the current audio media mode of a call. You can retrieve the value of this property through the OnCallState Event after answer negotiation. This is known as Jitter Buffer Continuous Update Feature - see also section 30.3.1.2.4.13 for more information about this feature . 
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetAudioMode
        /// </para>
        public DVMediaMode AudioMode { get; internal set; }
        /// <summary>
        /// Gets the current video media mode of a call. You can retrieve the value of this property through the OnCallState Event after answer negotiation. This is known as Jitter Buffer Continuous Update Feature - see also section 30.3.1.2.4.13 for more information about this feature . 
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetVideoMode
        /// </para>
        public DVMediaMode VideoMode { get; internal set; }
        /// <summary>
        /// Gets the call information data for Audio and Video. 
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetCallInfo
        /// </para>
        public CallInfo CallInfo { get; internal set; }
        /// <summary>
        /// Gets the QoE XML data for audio media lines stream. 
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetQoeXmlAudioMediaLine
        /// </para>
        public string QoeXmlAudioMediaLine { get; internal set; }
        /// <summary>
        /// Gets the QoE XML data for video media lines stream. 
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetQoeXmlVideoMediaLine
        /// </para>
        public string QoeXmlVideoMediaLine { get; internal set; }
        /// <summary>
        /// Allows or denies presence of audio data in media session. Allows or denies audio flow by adding \ removing audio lines from SDP.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetAllowAudio
        /// </para>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetAllowAudio(value)
        /// </para>
        public bool AllowAudio {
            get {
                return _allowAudio;
            }
            internal set {
                _allowAudio = value;
            }
        }

        /// <summary>
        /// Allows or denies presence of audio data in media session. Allows or denies audio flow by adding \ removing audio lines from SDP.
        /// </summary>
        /// <param name=value/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetAllowAudio(value)
        /// </para>
        public void SetAllowAudio(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
             // The cached value changes before the engine replies, so AllowAudio reports the
             // requested value at once, whether the request later succeeds or fails.
             _allowAudio = value;
            SendRequest(new MediaCallMethods.SetAllowAudio() { 
                CallID = CallID,
                AllowAudio = value,
            }, onSuccess, onError);
        }
        /// <summary>
        /// Allows or denies presence of video data in media session. Allows or denies video flow by adding \ removing video lines from SDP.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetAllowVideo
        /// </para>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetAllowVideo(value)
        /// </para>
        public bool AllowVideo {
            get {
                return _allowVideo;
            }
            internal set {
                _allowVideo = value;
            }
        }

        /// <summary>
        /// Allows or denies presence of video data in media session. Allows or denies video flow by adding \ removing video lines from SDP.
        /// </summary>
        /// <param name=value/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetAllowVideo(value)
        /// </para>
        public void SetAllowVideo(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
             // The cached value is set before the request is sent, so the getter returns the
             // requested value independent of onSuccess or onError.
             _allowVideo = value;
            SendRequest(new MediaCallMethods.SetAllowVideo() { 
                CallID = CallID,
                AllowVideo = value,
            }, onSuccess, onError);
        }
        /// <summary>
        /// Gets the current state of dynamic bandwidth allocation mechanism. This is known as Jitter Buffer Continuous Update Feature - see also section 30.3.1.2.4.13 for more information about this feature. Note that UseDynamicBandwidth takes precedence over media modes. Whenever UseDynamicBandwidth is set to False, the mode with which all the media was started prior disabling the dynamic bandwidth has to be restored, even if PreferredReceiveBitrate is greater than the bitrate corresponding to the restored mode. This is especially important in the scenario where AudioMode is set to Conferencing Quality and UseDynamicBandwidth is set to False, in which case Conferencing Quality capability has to be restored. 
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetUseDynamicBandwidth
        /// </para>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetUseDynamicBandwidth(value)
        /// </para>
        public bool UseDynamicBandwidth {
            get {
                return _useDynamicBandwidth;
            }
            internal set {
                _useDynamicBandwidth = value;
            }
        }

        /// <summary>
        /// Gets the current state of dynamic bandwidth allocation mechanism. This is known as Jitter Buffer Continuous Update Feature - see also section 30.3.1.2.4.13 for more information about this feature. Note that UseDynamicBandwidth takes precedence over media modes. Whenever UseDynamicBandwidth is set to False, the mode with which all the media was started prior disabling the dynamic bandwidth has to be restored, even if PreferredReceiveBitrate is greater than the bitrate corresponding to the restored mode. This is especially important in the scenario where AudioMode is set to Conferencing Quality and UseDynamicBandwidth is set to False, in which case Conferencing Quality capability has to be restored. 
        /// </summary>
        /// <param name=value/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetUseDynamicBandwidth(value)
        /// </para>
        public void SetUseDynamicBandwidth(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
             // The local flag is updated before the request, so the getter reflects the request
             // immediately rather than the engine's confirmed state.
             _useDynamicBandwidth = value;
            SendRequest(new MediaCallMethods.SetUseDynamicBandwidth() { 
                CallID = CallID,
                UseDynamicBandwidth = value,
            }, onSuccess, onError);
        }
        /// <summary>
        /// Restricts the higher call bandwidth settings to be applied to RTP channel.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetAllowedAudioMode
        /// </para>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetAllowedAudioMode(value)
        /// </para>
        public DVMediaMode AllowedAudioMode {
            get {
                return _allowedAudioMode;
            }
            internal set {
                _allowedAudioMode = value;
            }
        }

        /// <summary>
        /// Restricts the higher call bandwidth settings to be applied to RTP channel.
        /// </summary>
        /// <param name=value/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetAllowedAudioMode(value)
        /// </para>
        public void SetAllowedAudioMode(DVMediaMode value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
             // The cached mode is updated before the engine acknowledges it, so the getter shows
             // the requested mode even if onError later fires.
             _allowedAudioMode = value;
            SendRequest(new MediaCallMethods.SetAllowedAudioMode() { 
                CallID = CallID,
                AllowedAudioMode = value,
            }, onSuccess, onError);
        }
        /// <summary>
        /// Restricts the higher call bandwidth settings to be applied to RTP channel.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetAllowedVideoMode
        /// </para>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetAllowedVideoMode(value)
        /// </para>
        public DVMediaMode AllowedVideoMode {
            get {
                return _allowedVideoMode;
            }
            internal set {
                _allowedVideoMode = value;
            }
        }

        /// <summary>
        /// Restricts the higher call bandwidth settings to be applied to RTP channel.
        /// </summary>
        /// <param name=value/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetAllowedVideoMode(value)
        /// </para>
        public void SetAllowedVideoMode(DVMediaMode value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
             // The cached mode is written first, and the engine result only reaches the callbacks.
             _allowedVideoMode = value;
            SendRequest(new MediaCallMethods.SetAllowedVideoMode() { 
                CallID = CallID,
                AllowedVideoMode = value,
            }, onSuccess, onError);
        }
        /// <summary>
        /// Provides hint the client prefers to receive video at the specific bit-rate.<para/><para/>
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetPreferredReceiveBitrate
        /// </para>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetPreferredReceiveBitrate(value)
        /// </para>
        public int PreferredReceiveBitrate {
            get {
                return _preferredReceiveBitrate;
            }
            internal set {
                _preferredReceiveBitrate = value;
            }
        }

        /// <summary>
        /// Provides hint the client prefers to receive video at the specific bit-rate.<para/><para/>
        /// </summary>
        /// <param name=value/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetPreferredReceiveBitrate(value)
        /// </para>
        public void SetPreferredReceiveBitrate(int value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
             // The bitrate is cached without any range check here; whatever int is passed is
             // stored and forwarded as given.
             _preferredReceiveBitrate = value;
            SendRequest(new MediaCallMethods.SetPreferredReceiveBitrate() { 
                CallID = CallID,
                PreferredReceiveBitrate = value,
            }, onSuccess, onError);
        }
        /// <summary>
        /// Provides hint the client prefers to send video at the specific bit-rate.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetMinimumTransmitBitrate
        /// </para>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetMinimumTransmitBitrate(value)
        /// </para>
        public int MinimumTransmitBitrate {
            get {
                return _minimumTransmitBitrate;
            }
            internal set {
                _minimumTransmitBitrate = value;
            }
        }

        /// <summary>
        /// Provides hint the client prefers to send video at the specific bit-rate.
        /// </summary>
        /// <param name=value/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetMinimumTransmitBitrate(value)
        /// </para>
        public void SetMinimumTransmitBitrate(int value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
             // The value is cached and forwarded unchecked, so zero or negative values reach the
             // engine unchanged.
             _minimumTransmitBitrate = value;
            SendRequest(new MediaCallMethods.SetMinimumTransmitBitrate() { 
                CallID = CallID,
                MinimumTransmitBitrate = value,
            }, onSuccess, onError);
        }
        /// <summary>
        /// Mutes the microphone using audio streaming at the Media Engine level.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetMuteAudioCapture
        /// </para>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetMuteAudioCapture(value)
        /// </para>
        public bool MuteAudioCapture {
            get {
                return _muteAudioCapture;
            }
            internal set {
                _muteAudioCapture = value;
            }
        }

        /// <summary>
        /// Mutes the microphone using audio streaming at the Media Engine level.
        /// </summary>
        /// <param name=value/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetMuteAudioCapture(value)
        /// </para>
        public void SetMuteAudioCapture(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
             // The mute flag is cached before the request, so the getter reports the requested
             // mute state even if the engine rejects it.
             _muteAudioCapture = value;
            SendRequest(new MediaCallMethods.SetMuteAudioCapture() { 
                CallID = CallID,
                MuteAudioCapture = value,
            }, onSuccess, onError);
        }
        /// <summary>
        /// Mutes the speaker or headset using audio streaming at the Media Engine level.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetMuteAudioPlayback
        /// </para>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetMuteAudioPlayback(value)
        /// </para>
        public bool MuteAudioPlayback {
            get {
                return _muteAudioPlayback;
            }
            internal set {
                _muteAudioPlayback = value;
            }
        }

        /// <summary>
        /// Mutes the speaker or headset using audio streaming at the Media Engine level.
        /// </summary>
        /// <param name=value/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetMuteAudioPlayback(value)
        /// </para>
        public void SetMuteAudioPlayback(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
             // The playback mute flag is cached before the request completes.
             _muteAudioPlayback = value;
            SendRequest(new MediaCallMethods.SetMuteAudioPlayback() { 
                CallID = CallID,
                MuteAudioPlayback = value,
            }, onSuccess, onError);
        }
        /// <summary>
        /// Mutes or unmutes the video at the Media Engine level.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetMuteVideoCapture
        /// </para>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetMuteVideoCapture(value)
        /// </para>
        public bool MuteVideoCapture {
            get {
                return _muteVideoCapture;
            }
            internal set {
                _muteVideoCapture = value;
            }
        }

        /// <summary>
        /// Mutes or unmutes the video at the Media Engine level.
        /// </summary>
        /// <param name=value/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetMuteVideoCapture(value)
        /// </para>
        public void SetMuteVideoCapture(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
             // The video mute flag is cached before the request completes.
             _muteVideoCapture = value;
            SendRequest(new MediaCallMethods.SetMuteVideoCapture() { 
                CallID = CallID,
                MuteVideoCapture = value,
            }, onSuccess, onError);
        }
        /// <summary>
        /// Sets the maximum audio transmit bitrate.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetMaximumAudioTransmitBitrate
        /// </para>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetMaximumAudioTransmitBitrate(value)
        /// </para>
        public int MaximumAudioTransmitBitrate {
            get {
                return _maximumAudioTransmitBitrate;
            }
            internal set {
                _maximumAudioTransmitBitrate = value;
            }
        }

        /// <summary>
        /// Sets the maximum audio transmit bitrate.
        /// </summary>
        /// <param name=value/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetMaximumAudioTransmitBitrate(value)
        /// </para>
        public void SetMaximumAudioTransmitBitrate(int value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
             // The value is stored and sent without validation; any bounds are left to the engine.
             _maximumAudioTransmitBitrate = value;
            SendRequest(new MediaCallMethods.SetMaximumAudioTransmitBitrate() { 
                CallID = CallID,
                MaximumAudioTransmitBitrate = value,
            }, onSuccess, onError);
        }
        /// <summary>
        /// Sets the maximum video transmit bitrate.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetMaximumVideoTransmitBitrate
        /// </para>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetMaximumVideoTransmitBitrate(value)
        /// </para>
        public int MaximumVideoTransmitBitrate {
            get {
                return _maximumVideoTransmitBitrate;
            }
            internal set {
                _maximumVideoTransmitBitrate = value;
            }
        }

        /// <summary>
        /// Sets the maximum video transmit bitrate.
        /// </summary>
        /// <param name=value/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetMaximumVideoTransmitBitrate(value)
        /// </para>
        public void SetMaximumVideoTransmitBitrate(int value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
             // The value is stored and sent without validation.
             _maximumVideoTransmitBitrate = value;
            SendRequest(new MediaCallMethods.SetMaximumVideoTransmitBitrate() { 
                CallID = CallID,
                MaximumVideoTransmitBitrate = value,
            }, onSuccess, onError);
        }
        /// <summary>
        /// Sets the maximum audio receive bitrate.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetMaximumAudioReceiveBitrate
        /// </para>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetMaximumAudioReceiveBitrate(value)
        /// </para>
        public int MaximumAudioReceiveBitrate {
            get {
                return _maximumAudioReceiveBitrate;
            }
            internal set {
                _maximumAudioReceiveBitrate = value;
            }
        }

        /// <summary>
        /// Sets the maximum audio receive bitrate.
        /// </summary>
        /// <param name=value/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetMaximumAudioReceiveBitrate(value)
        /// </para>
        public void SetMaximumAudioReceiveBitrate(int value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
             // The value is stored and sent without validation.
             _maximumAudioReceiveBitrate = value;
            SendRequest(new MediaCallMethods.SetMaximumAudioReceiveBitrate() { 
                CallID = CallID,
                MaximumAudioReceiveBitrate = value,
            }, onSuccess, onError);
        }
        /// <summary>
        /// Sets the maximum video receive bitrate.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetMaximumVideoReceiveBitrate
        /// </para>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetMaximumVideoReceiveBitrate(value)
        /// </para>
        public int MaximumVideoReceiveBitrate {
            get {
                return _maximumVideoReceiveBitrate;
            }
            internal set {
                _maximumVideoReceiveBitrate = value;
            }
        }

        /// <summary>
        /// Sets the maximum video receive bitrate.
        /// </summary>
        /// <param name=value/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetMaximumVideoReceiveBitrate(value)
        /// </para>
        public void SetMaximumVideoReceiveBitrate(int value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
             // The value is stored and sent without validation.
             _maximumVideoReceiveBitrate = value;
            SendRequest(new MediaCallMethods.SetMaximumVideoReceiveBitrate() { 
                CallID = CallID,
                MaximumVideoReceiveBitrate = value,
            }, onSuccess, onError);
        }
        /// <summary>
        /// Sets the bandwidth shaping and bandwidth management policy for multimedia calls.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetBandwidthManagementPolicy
        /// </para>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetBandwidthManagementPolicy(value)
        /// </para>
        public DVBandwidthManagementPolicy BandwidthManagementPolicy {
            get {
                return _bandwidthManagementPolicy;
            }
            internal set {
                _bandwidthManagementPolicy = value;
            }
        }

        /// <summary>
        /// Sets the bandwidth shaping and bandwidth management policy for multimedia calls.
        /// </summary>
        /// <param name=value/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetBandwidthManagementPolicy(value)
        /// </para>
        public void SetBandwidthManagementPolicy(DVBandwidthManagementPolicy value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
                // The version check runs before the field is written, so on an engine older than
                // 2.2 the exception leaves the cached policy unchanged and no request is sent.
                if (!RmepObject.CheckVersion("2.2"))
                    throw new NotSupportedException("BandwidthManagementPolicy is not supported in this version");
            _bandwidthManagementPolicy = value;
            SendRequest(new MediaCallMethods.SetBandwidthManagementPolicy() { 
                CallID = CallID,
                BandwidthManagementPolicy = value,
            }, onSuccess, onError);
        }
        /// <summary>
        /// Gets the actual transmitting bandwidth bitrate negotiated for this multimedia call relative to the call bitrate management policy.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetNegotiatedTransmitBitrate
        /// </para>
        public int NegotiatedTransmitBitrate { get; internal set; }
        /// <summary>
        /// Gets the actual receiving bandwidth bitrate negotiated for this multimedia call relative to the call bitrate management policy.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetNegotiatedReceiveBitrate
        /// </para>
        public int NegotiatedReceiveBitrate { get; internal set; }
        /// <summary>
        /// Provides information on the most recent critical event happened in the MediaCall. This property should be queried in response to the callState change.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetLastError
        /// </para>
        public DVMediaLastError LastError { get; internal set; }
        /// <summary>
        /// Gets the audio bandwidth allocation state.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetAudioBWAS
        /// </para>
        public BandwidthAllocationState AudioBWAS { get; internal set; }
        /// <summary>
        /// Gets the video bandwidth allocation state.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetVideoBWAS
        /// </para>
        public BandwidthAllocationState VideoBWAS { get; internal set; }
        /// <summary>
        /// Indicates that this is an external call and the media for this call is handled outside of MEDIAENGINE.NET. In this scenario, MEDIAENGINE.NET is only used for signaling. A given session can have both external and MEDIAENGINE.NET created calls. 
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetIsExternalCall
        /// </para>
        public bool IsExternalCall { get; internal set; }
        #endregion

        #region Methods

        /// <summary>
        /// Sets an audio port range for the call.
        /// </summary>
        /// <param name=minPort/>
        /// <param name=maxPort/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para> <b>Example</b> to invoke a method of the class:</para>
        /// <para>setAudioPortRange(minPort, maxPort)</para>
        public void SetAudioPortRange(int minPort, int maxPort, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            MediaCallMethods.SetAudioPortRange p = new MediaCallMethods.SetAudioPortRange();
            p.CallID = CallID;
            // Both ports are forwarded without checking that minPort is not above maxPort.
            p.minPort = minPort;
            p.maxPort = maxPort;
            SendRequest(p, onSuccess, onError);
        }

        /// <summary>
        /// Sets an video port range for the call.
        /// </summary>
        /// <param name=minPort/>
        /// <param name=maxPort/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para> <b>Example</b> to invoke a method of the class:</para>
        /// <para>setVideoPortRange(minPort, maxPort)</para>
        public void SetVideoPortRange(int minPort, int maxPort, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            MediaCallMethods.SetVideoPortRange p = new MediaCallMethods.SetVideoPortRange();
            p.CallID = CallID;
            // Both ports are forwarded without checking their order or range.
            p.minPort = minPort;
            p.maxPort = maxPort;
            SendRequest(p, onSuccess, onError);
        }

        #endregion
        #region Properties

        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.AudioCaptureDevice
        /// </para>
        public Device AudioCaptureDevice { get; internal set; }
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.AudioPlaybackDevice
        /// </para>
        public Device AudioPlaybackDevice { get; internal set; }
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.VideoCaptureDevice
        /// </para>
        public Device VideoCaptureDevice { get; internal set; }
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.AudioMediaSource
        /// </para>
        public MediaSource AudioMediaSource { get; internal set; }
        /// <summary>
        /// Specifies the HWND handle of the window that the video stream will be rendered to in an ongoing multimedia call. <para/>
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetVideoWindowHandle
        /// </para>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetVideoWindowHandle(value)
        /// </para>
        public IntPtr VideoWindowHandle {
            get {
                return _videoWindowHandle;
            }
            internal set {
                _videoWindowHandle = value;
            }
        }

        /// <summary>
        /// Specifies the HWND handle of the window that the video stream will be rendered to in an ongoing multimedia call. <para/>
        /// </summary>
        /// <param name=value/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetVideoWindowHandle(value)
        /// </para>
        public void SetVideoWindowHandle(IntPtr value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
             // The handle is cached and forwarded as is; IntPtr.Zero is passed through like any
             // other value.
             _videoWindowHandle = value;
            SendRequest(new MediaCallMethods.SetVideoWindowHandle() { 
                CallID = CallID,
                VideoWindowHandle = value,
            }, onSuccess, onError);
        }
        /// <summary>
        /// Provides the window handle of the user interface where the preview video stream should be rendered.
        /// </summary>
        /// <para>
        /// <b>Example</b> to retrieve property values:
        /// </para>
        /// <para>
        /// MediaCall.GetPreviewWindowHandle
        /// </para>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetPreviewWindowHandle(value)
        /// </para>
        public IntPtr PreviewWindowHandle {
            get {
                return _previewWindowHandle;
            }
            internal set {
                _previewWindowHandle = value;
            }
        }

        /// <summary>
        /// Provides the window handle of the user interface where the preview video stream should be rendered.
        /// </summary>
        /// <param name=value/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para>
        /// <b>Example</b> to set property values:
        /// </para>
        /// <para>
        /// MediaCall.SetPreviewWindowHandle(value)
        /// </para>
        public void SetPreviewWindowHandle(IntPtr value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
             // The handle is cached before the request and forwarded unchanged, including
             // IntPtr.Zero.
             _previewWindowHandle = value;
            SendRequest(new MediaCallMethods.SetPreviewWindowHandle() { 
                CallID = CallID,
                PreviewWindowHandle = value,
            }, onSuccess, onError);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Switch the preferred audio capture device.
        /// </summary>
        /// <param name=device/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para> <b>Example</b> to invoke a method of the class:</para>
        /// <para>setPreferredAudioCaptureDevice(device)</para>
        public void SetPreferredAudioCaptureDevice(Device device, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            MediaCallMethods.SetPreferredAudioCaptureDevice p = new MediaCallMethods.SetPreferredAudioCaptureDevice();
            p.CallID = CallID;
            // With a null device the request still goes out, carrying only CallID and leaving the
            // device fields at their defaults.
            if (device != null) {
                p.device_Type = device.Type;
                p.device_UniqueId = device.UniqueId;
            }
            SendRequest(p, onSuccess, onError);
        }

        /// <summary>
        /// Switch the preferred audio playback device.
        /// </summary>
        /// <param name=device/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para> <b>Example</b> to invoke a method of the class:</para>
        /// <para>setPreferredAudioPlaybackDevice(device)</para>
        public void SetPreferredAudioPlaybackDevice(Device device, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            MediaCallMethods.SetPreferredAudioPlaybackDevice p = new MediaCallMethods.SetPreferredAudioPlaybackDevice();
            p.CallID = CallID;
            // A null device still sends the request with the device fields left unset.
            if (device != null) {
                p.device_Type = device.Type;
                p.device_UniqueId = device.UniqueId;
            }
            SendRequest(p, onSuccess, onError);
        }

        /// <summary>
        /// Switch the preferred video capture device.
        /// </summary>
        /// <param name=device/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para> <b>Example</b> to invoke a method of the class:</para>
        /// <para>setPreferredVideoCaptureDevice(device)</para>
        public void SetPreferredVideoCaptureDevice(Device device, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            MediaCallMethods.SetPreferredVideoCaptureDevice p = new MediaCallMethods.SetPreferredVideoCaptureDevice();
            p.CallID = CallID;
            // A null device still sends the request with the device fields left unset.
            if (device != null) {
                p.device_Type = device.Type;
                p.device_UniqueId = device.UniqueId;
            }
            SendRequest(p, onSuccess, onError);
        }

        /// <summary>
        /// Switch the audio source. 
        /// </summary>
        /// <param name=audioSource/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para> <b>Example</b> to invoke a method of the class:</para>
        /// <para>setAudioMediaSource(audioSource)</para>
        public void SetAudioMediaSource(MediaSource audioSource, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            MediaCallMethods.SetAudioMediaSource p = new MediaCallMethods.SetAudioMediaSource();
            p.CallID = CallID;
            // A null source still sends the request with only CallID set.
            if (audioSource != null) {
                p.audioSource_ID = audioSource.ID;
                p.audioSource_FileName = audioSource.FileName;
            }
            SendRequest(p, onSuccess, onError);
        }

        /// <summary>
        /// Specifies the behavior how an individual video stream should be decoded by Media Engine.
        /// </summary>
        /// <param name=videoChannel/>
        /// <param name=videoSubscriptionMode/>
        /// <param name=videoSourceId/>
        /// <param name=onSuccess/>
        /// <param name=onError/>
        /// <para> <b>Example</b> to invoke a method of the class:</para>
        /// <para>setVideoSubscriptionMode(videoChannel, videoSubscriptionMode, videoSourceId)</para>
        public void SetVideoSubscriptionMode(int videoChannel, DVVideoSubcriptionMode videoSubscriptionMode, int videoSourceId, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
                // On an engine older than 2.1 this throws before any request object is built, so
                // nothing reaches the engine.
                if (!RmepObject.CheckVersion("2.1"))
                    throw new NotSupportedException("SetVideoSubscriptionMode is not supported in this version");
            MediaCallMethods.SetVideoSubscriptionMode p = new MediaCallMethods.SetVideoSubscriptionMode();
            p.CallID = CallID;
            p.videoChannel = videoChannel;
            p.videoSubscriptionMode = videoSubscriptionMode;
            p.videoSourceId = videoSourceId;
            SendRequest(p, onSuccess, onError);
        }

        #endregion

        #region Events
        /// <summary>
        /// The second argument repeats the updated OfferAnswerState so that handlers do not need to
        /// read the property.
        /// </summary>
        public delegate void OnCallStateHandler(MediaCall caller, DVMediaCallOfferAnswerState OfferAnswerState);
        private OnCallStateHandler _onCallState;
        /// <summary>
        /// Event reported when the state of the multimedia call instance changed
        /// </summary>
        /// <para>
        /// <b>Usage:</b>MediaCall.onCallState += new OnCallStateHanlder(onCallState)
        /// </para>
        /// <para_Net><b>.Net Usage</b> This is the best event to monitor the call status. Any time a call is connected, disconnected, starts transmitting, or encounters a critical error, this event will occur.</para_Net>
        public event OnCallStateHandler OnCallState {
            add {
                _onCallState += value;
            }
            remove {
                _onCallState -= value;
            }
        }

        /// <summary>
        /// The attribute ties this method to the notification type, and the cast below depends on
        /// it receiving only that type.
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(MediaCallEvents.OnCallState))]
        internal bool OnCallStateInternalHandler(object notification) {
            MediaCallEvents.OnCallState evt = (MediaCallEvents.OnCallState)notification;
            // Every call instance sees each notification, so a CallID mismatch returns false to
            // signal that this notification belongs to another call and was not consumed here.
            if (CallID != evt.call_CallID)
                return false;
            // All cached state is copied from the notification before subscribers run, so a
            // handler reading OfferAnswerState, CurrentOffer or LastError sees the values carried
            // by this same notification.
            OfferAnswerState = evt.OfferAnswerState;
            CurrentOffer = evt.CurrentOffer;
            CurrentAnswer = evt.CurrentAnswer;
            HasVideo = evt.HasVideo;
            AudioMode = evt.AudioMode;
            VideoMode = evt.VideoMode;
            NegotiatedTransmitBitrate = evt.NegotiatedTransmitBitrate;
            NegotiatedReceiveBitrate = evt.NegotiatedReceiveBitrate;
            LastError = evt.LastError;
            // CallInfo is replaced by the notification's object rather than merged into it, so any
            // reference taken earlier keeps the older data.
            CallInfo = evt.callInfo;
            AudioBWAS = evt.AudioBWAS;
            VideoBWAS = evt.VideoBWAS;
            IsExternalCall = evt.isExternalCall;
            // The handler returns true even with no subscribers, because the cached properties
            // above have still been updated for this call.
            if (_onCallState != null)
                _onCallState(this, evt.OfferAnswerState);
            return true;
        }

        public delegate void OnDeviceSelectionChangedHandler(MediaCall caller);
        private OnDeviceSelectionChangedHandler _onDeviceSelectionChanged;
        /// <summary>
        /// Event reported when setPreferredAudioCaptureDevice is called and the device is successfully changed. This is only reported after valid offer SDP is generated.
        /// </summary>
        /// <para>
        /// <b>Usage:</b>MediaCall.onDeviceSelectionChanged += new OnDeviceSelectionChanged(onDeviceSelectionChanged)
        /// </para>
        public event OnDeviceSelectionChangedHandler OnDeviceSelectionChanged {
            add {
                _onDeviceSelectionChanged += value;
            }
            remove {
                _onDeviceSelectionChanged -= value;
            }
        }

        /// <summary>
        /// The attribute ties this method to the device selection notification, and the cast
        /// depends on that.
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(MediaCallEvents.OnDeviceSelectionChanged))]
        internal bool OnDeviceSelectionChangedInternalHandler(object notification) {
            MediaCallEvents.OnDeviceSelectionChanged evt = (MediaCallEvents.OnDeviceSelectionChanged)notification;
            if (CallID != evt.call_CallID)
                return false;
            Device audioCaptureDevice = null;
            // A device is resolved only when both its type and its unique id are present;
            // otherwise, or when the registry has no match, the property becomes null.
            if (evt.audioCaptureDevice_Type.HasValue && evt.audioCaptureDevice_UniqueId != null)
                audioCaptureDevice = Device.FindInClassRegistry(new Tuple<DVDeviceType, string>(evt.audioCaptureDevice_Type.Value, evt.audioCaptureDevice_UniqueId));
            // The property is always assigned, so a device that is missing from the notification
            // clears an earlier selection instead of leaving it in place.
            AudioCaptureDevice = audioCaptureDevice;
            Device audioPlaybackDevice = null;
            if (evt.audioPlaybackDevice_Type.HasValue && evt.audioPlaybackDevice_UniqueId != null)
                audioPlaybackDevice = Device.FindInClassRegistry(new Tuple<DVDeviceType, string>(evt.audioPlaybackDevice_Type.Value, evt.audioPlaybackDevice_UniqueId));
            AudioPlaybackDevice = audioPlaybackDevice;
            Device videoCaptureDevice = null;
            if (evt.videoCaptureDevice_Type.HasValue && evt.videoCaptureDevice_UniqueId != null)
                videoCaptureDevice = Device.FindInClassRegistry(new Tuple<DVDeviceType, string>(evt.videoCaptureDevice_Type.Value, evt.videoCaptureDevice_UniqueId));
            VideoCaptureDevice = videoCaptureDevice;
            MediaSource audioMediaSource = null;
            // The media source key is the pair of id and file name, so both must be non-null for a
            // lookup; if either is missing, AudioMediaSource is cleared.
            if ((evt.audioMediaSource_ID != null) && (evt.audioMediaSource_FileName != null))
                audioMediaSource = MediaSource.FindInClassRegistry(new Tuple<string, string>(evt.audioMediaSource_ID, evt.audioMediaSource_FileName));
            AudioMediaSource = audioMediaSource;
            // Subscribers are raised only after all four selections have been refreshed, so they
            // can read any of the device properties consistently.
            if (_onDeviceSelectionChanged != null)
                _onDeviceSelectionChanged(this);
            return true;
        }

        public delegate void OnVolumeChangedHandler(MediaCall caller, int captureVolume, int playbackVolume);
        private OnVolumeChangedHandler _onVolumeChanged;
        public event OnVolumeChangedHandler OnVolumeChanged {
            add {
                _onVolumeChanged += value;
            }
            remove {
                _onVolumeChanged -= value;
            }
        }

        [RmepNotificationHandler(notificationType = typeof(MediaCallEvents.OnVolumeChanged))]
        internal bool OnVolumeChangedInternalHandler(object notification) {
            MediaCallEvents.OnVolumeChanged evt = (MediaCallEvents.OnVolumeChanged)notification;
            // Volume values are passed straight to subscribers and are not cached on the call.
            if (CallID != evt.call_CallID)
                return false;
            if (_onVolumeChanged != null)
                _onVolumeChanged(this, evt.captureVolume, evt.playbackVolume);
            return true;
        }

        public delegate void OnUpdatedInfoHandler(MediaCall caller, CallInfo callInfo);
        private OnUpdatedInfoHandler _onUpdatedInfo;
        /// <summary>
        /// Event reported periodically to signal that statistical information is available. 
        /// </summary>
        /// <para>
        /// <b>Usage:</b>MediaCall.onUpdatedInfo += new OnUpdatedInfoHanlder(onUpdatedInfo)
        /// </para>
        public event OnUpdatedInfoHandler OnUpdatedInfo {
            add {
                _onUpdatedInfo += value;
            }
            remove {
                _onUpdatedInfo -= value;
            }
        }

        [RmepNotificationHandler(notificationType = typeof(MediaCallEvents.OnUpdatedInfo))]
        internal bool OnUpdatedInfoInternalHandler(object notification) {
            MediaCallEvents.OnUpdatedInfo evt = (MediaCallEvents.OnUpdatedInfo)notification;
            if (CallID != evt.call_CallID)
                return false;
            // QoE strings and CallInfo are overwritten on each update; a null in the notification
            // replaces the earlier value rather than keeping it.
            CallInfo = evt.callInfo;
            QoeXmlAudioMediaLine = evt.QoeXmlAudioMediaLine;
            QoeXmlVideoMediaLine = evt.QoeXmlVideoMediaLine;
            if (_onUpdatedInfo != null)
                _onUpdatedInfo(this, evt.callInfo);
            return true;
        }

        public delegate void OnVideoIFrameRequestedHandler(MediaCall caller);
        private OnVideoIFrameRequestedHandler _onVideoIFrameRequested;
        /// <summary>
        /// Event reported when a video I-frame is requested for the specified multimedia call. 
        /// </summary>
        /// <para>
        /// <b>Usage:</b>MediaCall.onVideoIFrameRequested += new OnVideoIFrameRequestedHanlder(onVideoIFrameRequested)
        /// </para>
        public event OnVideoIFrameRequestedHandler OnVideoIFrameRequested {
            add {
                _onVideoIFrameRequested += value;
            }
            remove {
                _onVideoIFrameRequested -= value;
            }
        }

        /// <summary>
        /// No state is cached for this notification; it is only forwarded to subscribers.
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(MediaCallEvents.OnVideoIFrameRequested))]
        internal bool OnVideoIFrameRequestedInternalHandler(object notification) {
            MediaCallEvents.OnVideoIFrameRequested evt = (MediaCallEvents.OnVideoIFrameRequested)notification;
            if (CallID != evt.call_CallID)
                return false;
            if (_onVideoIFrameRequested != null)
                _onVideoIFrameRequested(this);
            return true;
        }

        public delegate void OnDominantSpeakerChangedHandler(MediaCall caller, string speakerList, string timeStamp);
        private OnDominantSpeakerChangedHandler _onDominantSpeakerChanged;
        /// <summary>
        /// Event reported when dominant speaker is changed in the specified multimedia call. 
        /// </summary>
        /// <para>
        /// <b>Usage:</b>MediaCall.onDominantSpeakerChanged += new OnDominantSpeakerChangedHandler(onDominantSpeakerChanged)
        /// </para>
        public event OnDominantSpeakerChangedHandler OnDominantSpeakerChanged {
            add {
                _onDominantSpeakerChanged += value;
            }
            remove {
                _onDominantSpeakerChanged -= value;
            }
        }

        [RmepNotificationHandler(notificationType = typeof(MediaCallEvents.OnDominantSpeakerChanged))]
        internal bool OnDominantSpeakerChangedInternalHandler(object notification) {
            MediaCallEvents.OnDominantSpeakerChanged evt = (MediaCallEvents.OnDominantSpeakerChanged)notification;
            // The speaker list and time stamp are forwarded as raw strings without parsing.
            if (CallID != evt.call_CallID)
                return false;
            if (_onDominantSpeakerChanged != null)
                _onDominantSpeakerChanged(this, evt.speakerList, evt.timeStamp);
            return true;
        }

        public delegate void OnAudioSourceDescriptionChangedHandler(MediaCall caller, int msi, string sourceDescription, string timeStamp);
        private OnAudioSourceDescriptionChangedHandler _onAudioSourceDescriptionChanged;
        /// <summary>
        /// Event reported when source description is changed for the specified multimedia call. 
        /// </summary>
        /// <para>
        /// <b>Usage:</b>MediaCall.onAudioSourceDescriptionChanged += new OnAudioSourceDescriptionChangedHandler(onAudioSourceDescriptionChanged)
        /// </para>
        public event OnAudioSourceDescriptionChangedHandler OnAudioSourceDescriptionChanged {
            add {
                _onAudioSourceDescriptionChanged += value;
            }
            remove {
                _onAudioSourceDescriptionChanged -= value;
            }
        }

        [RmepNotificationHandler(notificationType = typeof(MediaCallEvents.OnAudioSourceDescriptionChanged))]
        internal bool OnAudioSourceDescriptionChangedInternalHandler(object notification) {
            MediaCallEvents.OnAudioSourceDescriptionChanged evt = (MediaCallEvents.OnAudioSourceDescriptionChanged)notification;
            // The msi, description and time stamp are forwarded without being cached.
            if (CallID != evt.call_CallID)
                return false;
            if (_onAudioSourceDescriptionChanged != null)
                _onAudioSourceDescriptionChanged(this, evt.msi, evt.sourceDescription, evt.timeStamp);
            return true;
        }

        public delegate void OnVideoSourceDescriptionChangedHandler(MediaCall caller, int msi, string sourceDescription, string timeStamp);
        private OnVideoSourceDescriptionChangedHandler _onVideoSourceDescriptionChanged;
        /// <summary>
        /// Event reported when source description is changed for the specified multimedia call. 
        /// </summary>
        /// <para>
        /// <b>Usage:</b>MediaCall.onVideoSourceDescriptionChanged += new OnVideoSourceDescriptionChangedHandler(onVideoSourceDescriptionChanged)
        /// </para>
        public event OnVideoSourceDescriptionChangedHandler OnVideoSourceDescriptionChanged {
            add {
                _onVideoSourceDescriptionChanged += value;
            }
            remove {
                _onVideoSourceDescriptionChanged -= value;
            }
        }

        [RmepNotificationHandler(notificationType = typeof(MediaCallEvents.OnVideoSourceDescriptionChanged))]
        internal bool OnVideoSourceDescriptionChangedInternalHandler(object notification) {
            MediaCallEvents.OnVideoSourceDescriptionChanged evt = (MediaCallEvents.OnVideoSourceDescriptionChanged)notification;
            // The msi, description and time stamp are forwarded without being cached.
            if (CallID != evt.call_CallID)
                return false;
            if (_onVideoSourceDescriptionChanged != null)
                _onVideoSourceDescriptionChanged(this, evt.msi, evt.sourceDescription, evt.timeStamp);
            return true;
        }

        public delegate void OnAudioContributingSourcesChangedHandler(MediaCall caller, string csrcList, string timeStamp);
        private OnAudioContributingSourcesChangedHandler _onAudioContributingSourcesChanged;
        /// <summary>
        /// Event reported when contributing source list is changed for the specified multimedia call. 
        /// </summary>
        /// <para>
        /// <b>Usage:</b>MediaCall.onAudioContributingSourcesChanged += new OnAudioContributingSourcesChangedHandler(onAudioContributingSourcesChanged)
        /// </para>
        public event OnAudioContributingSourcesChangedHandler OnAudioContributingSourcesChanged {
            add {
                _onAudioContributingSourcesChanged += value;
            }
            remove {
                _onAudioContributingSourcesChanged -= value;
            }
        }

        [RmepNotificationHandler(notificationType = typeof(MediaCallEvents.OnAudioContributingSourcesChanged))]
        internal bool OnAudioContributingSourcesChangedInternalHandler(object notification) {
            MediaCallEvents.OnAudioContributingSourcesChanged evt = (MediaCallEvents.OnAudioContributingSourcesChanged)notification;
            // The CSRC list is forwarded as a raw string and is not cached.
            if (CallID != evt.call_CallID)
                return false;
            if (_onAudioContributingSourcesChanged != null)
                _onAudioContributingSourcesChanged(this, evt.csrcList, evt.timeStamp);
            return true;
        }

        public delegate void OnVideoContributingSourcesChangedHandler(MediaCall caller, string csrcList, string timeStamp);
        private OnVideoContributingSourcesChangedHandler _onVideoContributingSourcesChanged;
        /// <summary>
        /// Event reported when contributing source list is changed for the specified multimedia call. 
        /// </summary>
        /// <para>
        /// <b>Usage:</b>MediaCall.onVideoContributingSourcesChanged += new OnVideoContributingSourcesChangedHandler(onVideoContributingSourcesChanged)
        /// </para>
        public event OnVideoContributingSourcesChangedHandler OnVideoContributingSourcesChanged {
            add {
                _onVideoContributingSourcesChanged += value;
            }
            remove {
                _onVideoContributingSourcesChanged -= value;
            }
        }

        [RmepNotificationHandler(notificationType = typeof(MediaCallEvents.OnVideoContributingSourcesChanged))]
        internal bool OnVideoContributingSourcesChangedInternalHandler(object notification) {
            MediaCallEvents.OnVideoContributingSourcesChanged evt = (MediaCallEvents.OnVideoContributingSourcesChanged)notification;
            // The CSRC list is forwarded as a raw string and is not cached.
            if (CallID != evt.call_CallID)
                return false;
            if (_onVideoContributingSourcesChanged != null)
                _onVideoContributingSourcesChanged(this, evt.csrcList, evt.timeStamp);
            return true;
        }

        public delegate void OnVideoSubscriptionChangedHandler(MediaCall caller, int videoChannel, DVVideoSubcriptionMode videoSubscriptionMode, int videoSourceId);
        private OnVideoSubscriptionChangedHandler _onVideoSubscriptionChanged;
        /// <summary>
        /// Event reported when video subscrition mode is changed.
        /// </summary>
        /// <para>
        /// <b>Usage:</b>MediaCall.onVideoSubscriptionChanged += new OnVideoSubscriptionChangedHandler(onVideoSubscriptionChanged)
        /// </para>
        public event OnVideoSubscriptionChangedHandler OnVideoSubscriptionChanged {
            add {
                // The version check guards both add and remove, so on an engine older than 2.1
                // even unsubscribing throws NotSupportedException.
                if (!RmepObject.CheckVersion("2.1"))
                    throw new NotSupportedException("OnVideoSubscriptionChanged is not supported in this version");
                _onVideoSubscriptionChanged += value;
            }
            remove {
                // Removing a handler that was never added would also throw on an older engine,
                // before the delegate is touched.
                if (!RmepObject.CheckVersion("2.1"))
                    throw new NotSupportedException("OnVideoSubscriptionChanged is not supported in this version");
                _onVideoSubscriptionChanged -= value;
            }
        }

        [RmepNotificationHandler(notificationType = typeof(MediaCallEvents.OnVideoSubscriptionChanged))]
        internal bool OnVideoSubscriptionChangedInternalHandler(object notification) {
            MediaCallEvents.OnVideoSubscriptionChanged evt = (MediaCallEvents.OnVideoSubscriptionChanged)notification;
            // Unlike the subscription methods, this handler itself does no version check; it
            // simply forwards the values if a notification arrives.
            if (CallID != evt.call_CallID)
                return false;
            if (_onVideoSubscriptionChanged != null)
                _onVideoSubscriptionChanged(this, evt.videoChannel, evt.videoSubscriptionMode, evt.videoSourceId);
            return true;
        }

        #endregion
    }
}
