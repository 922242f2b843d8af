/*
 * Models one call: each action method builds a CallMethods request stamped with this call's CallID
 * and hands it to SendRequest, while the methods tagged RmepNotificationHandler take CallEvents
 * notifications, drop those for other calls, copy the fields into properties and then raise the
 * matching public event. A static registry maps CallID to Call so that replies naming another
 * call, as in DualTransfer and AcceptTransfer, can be turned back into objects. CallID must be set
 * before OnCreated and kept until OnRemoved, since both use it as the registry key. Set methods
 * write the local field first and send afterwards, so properties show the requested value until a
 * notification overwrites it.
 */
using System;
using System.Management;
using System.Collections.Generic;
using System.Windows.Forms;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

using MediaEngine.RMEP;

namespace MediaEngine.Model {
    /// <summary>
    /// Holds the latest engine-reported state of one call and forwards user actions on it as
    /// requests.
    /// </summary>
    public class Call : RmepObject {
        /// <summary>
        /// Builds the child objects with a back reference to this call. CallID is still unset here,
        /// so FindInClassRegistry cannot return this call until OnCreated runs.
        /// </summary>
        public Call(Calls owner) {
            Owner = owner;
            // Gives the property a fresh CallInfo before the first notification; OnCallState and
            // OnUpdatedInfo later replace this instance rather than fill it in.
            CallInfo = new CallInfo();
            IncomingPresentation = new IncomingPresentation( this );
            OutgoingPresentation = new OutgoingPresentation( this );
            FECCManager = new FECCManager( this );
        }
        /// <summary>
        /// Must run after CallID has been assigned, because the registry key is read at this
        /// moment; a null CallID would make the dictionary throw ArgumentNullException.
        /// </summary>
        internal void OnCreated() {
            AddToClassRegistry();
        }
        /// <summary>
        /// Undoes OnCreated. The key is read again from CallID, so if CallID changed between the
        /// two calls, the entry stored under the old ID is left behind.
        /// </summary>
        internal void OnRemoved() {
            RemoveFromClassRegistry();
            // Runs after the class registry entry is gone, so FindInClassRegistry already misses
            // this call while the global registries are being cleared.
            RemoveFromGlobalRegistries();
        }
        private void AddToClassRegistry() {
            string key = CallID;
            // Indexer assignment rather than Add, so a second call with the same CallID replaces
            // the earlier one instead of throwing.
            _registry[key] = this;
        }
        private void RemoveFromClassRegistry() {
            string key = CallID;
            // Remove returns false and does nothing when the key is absent, so a repeated
            // OnRemoved leaves this dictionary unchanged.
            _registry.Remove( key );
        }
        /// <summary>
        /// Static, so one map is shared by every Call in the process, whatever Calls owner it
        /// belongs to.
        /// </summary>
        private static Dictionary<string, Call> _registry = new Dictionary<string, Call>();
        /// <summary>
        /// Returns null for an unknown ID instead of throwing; a null key still throws
        /// ArgumentNullException from ContainsKey.
        /// </summary>
        internal static Call FindInClassRegistry(string key) {
            return _registry.ContainsKey(key) ? _registry[key] : null;
        }
        public Calls Owner { get; internal set; }
        /// <summary>
        /// Each action below has the same shape: a new request, this CallID copied in, then
        /// SendRequest with the caller's callbacks, both optional and null by default. None of them
        /// changes local state; that is left to the notification handlers.
        /// </summary>
        public void Invite(SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.Invite();
            request.CallID = CallID;
            SendRequest(request, onSuccess, onError);
        }
        public void Answer(SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.Answer();
            request.CallID = CallID;
            SendRequest(request, onSuccess, onError);
        }
        public void Refuse(SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.Refuse();
            request.CallID = CallID;
            SendRequest(request, onSuccess, onError);
        }
        public void Hangup(SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.Hangup();
            request.CallID = CallID;
            SendRequest(request, onSuccess, onError);
        }
        public void Hold(SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.Hold();
            request.CallID = CallID;
            SendRequest(request, onSuccess, onError);
        }
        public void Resume(SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.Resume();
            request.CallID = CallID;
            SendRequest(request, onSuccess, onError);
        }
        public void Reinvite(SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.Reinvite();
            request.CallID = CallID;
            SendRequest(request, onSuccess, onError);
        }
        /// <summary>
        /// The digit goes out as the DTMFDigit enum value in the request's digit field.
        /// </summary>
        public void SendDTMFTone(DTMFDigit digit, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.SendDTMFTone();
            request.CallID = CallID;
            request.digit = digit;
            SendRequest(request, onSuccess, onError);
        }
        public void Remove(SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.Remove();
            request.CallID = CallID;
            SendRequest(request, onSuccess, onError);
        }
        /// <summary>
        /// Unlike DualTransfer, this waits only for success or failure, so no resulting Call is
        /// handed back.
        /// </summary>
        public void Transfer(string targetURL, string targetDisplayName, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.Transfer();
            request.CallID = CallID;
            request.targetURL = targetURL;
            request.targetDisplayName = targetDisplayName;
            SendRequest(request, onSuccess, onError);
        }
        /// <summary>
        /// Success callback that receives the Call named in the reply, resolved through the
        /// registry.
        /// </summary>
        public delegate void DualTransferSuccessHandler(RmepObject sender, Call result);
        public void DualTransfer(string targetURL, string targetDisplayName, string theirTargetURL, string theirTargetDisplayName, DualTransferSuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.DualTransfer();
            request.CallID = CallID;
            request.targetURL = targetURL;
            request.targetDisplayName = targetDisplayName;
            request.theirTargetURL = theirTargetURL;
            request.theirTargetDisplayName = theirTargetDisplayName;
            // Uses the result-returning send because the reply carries the CallID of the call the
            // transfer produced; the inner delegate turns that raw reply into a Call before
            // onSuccess sees it.
            SendRequestGetResultInternal(request, delegate(RmepObject sender, object reply) {
                // The cast expects a DualTransferReply. The lookup yields null when no Call with
                // that ID has gone through OnCreated yet, and that null is passed on to onSuccess
                // unchanged.
                Call target = FindInClassRegistry(((CallMethods.DualTransferReply)reply).CallID);
                // Passes this call as sender, not the sender argument the send helper supplied to
                // the delegate.
                if( onSuccess != null ) onSuccess(this, target);
            }, onError);
        }
        public delegate void AcceptTransferSuccessHandler(RmepObject sender, Call result);
        public void AcceptTransfer(AcceptTransferSuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.AcceptTransfer();
            request.CallID = CallID;
            // Same pattern as DualTransfer: the reply's CallID is looked up in the registry, and
            // target is null if that call is not registered when the reply arrives.
            SendRequestGetResultInternal(request, delegate(RmepObject sender, object reply) {
                Call target = FindInClassRegistry(((CallMethods.AcceptTransferReply)reply).CallID);
                if( onSuccess != null ) onSuccess(this, target);
            }, onError);
        }
        public void RejectTransfer(SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.RejectTransfer();
            request.CallID = CallID;
            SendRequest(request, onSuccess, onError);
        }
        public void Park(SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.Park();
            request.CallID = CallID;
            SendRequest(request, onSuccess, onError);
        }
        public void SendVRCPMessage(string message, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.SendVRCPMessage();
            request.CallID = CallID;
            request.message = message;
            SendRequest(request, onSuccess, onError);
        }
        /// <summary>
        /// Only the peer's CallID is sent, so the peer does not have to be in the registry.
        /// </summary>
        public void TransferToPeer(Call peerCall, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.TransferToPeer();
            request.CallID = CallID;
            // With a null peerCall the field keeps whatever default CallMethods.TransferToPeer
            // gives it, and the request is still sent.
            if( peerCall != null ) {
                request.peerCall_CallID = peerCall.CallID;
            }
            SendRequest(request, onSuccess, onError);
        }
        /// <summary>
        /// sipResultCode and targetURL are forwarded as given; nothing is checked here.
        /// </summary>
        public void Redirect(int sipResultCode, string targetURL, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.Redirect();
            request.CallID = CallID;
            request.sipResultCode = sipResultCode;
            request.targetURL = targetURL;
            SendRequest(request, onSuccess, onError);
        }
        /// <summary>
        /// streamId and msi are copied as plain ints with no checks on either value.
        /// </summary>
        public void SendVSR(int streamId, int msi, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            var request = new CallMethods.SendVSR();
            request.CallID = CallID;
            request.streamId = streamId;
            request.msi = msi;
            SendRequest(request, onSuccess, onError);
        }
        /// <summary>
        /// CallID is the registry key and the value every notification handler below compares
        /// against; most of the properties that follow are filled in from OnCallState
        /// notifications.
        /// </summary>
        public string CallID { get; internal set; }
        public string ConversationID { get; internal set; }
        public DVCallState State { get; internal set; }
        public DVCallMode Mode { get; internal set; }
        public DVCallMode NextMode { get; internal set; }
        public DVCallReasonCode ReasonCode { get; internal set; }
        public int SIPResultCode { get; internal set; }
        public bool HasVideo { get; internal set; }
        public DVMediaMode AudioMode { get; internal set; }
        public DVMediaMode VideoMode { get; internal set; }
        public Certificate RemoteCertificate { get; internal set; }
        public bool LyncEmergencyCall { get; internal set; }
        public string ParkOrbit { get; internal set; }
        public string ParkRetriever { get; internal set; }
        public CallInfo CallInfo { get; internal set; }
        /// <summary>
        /// Each settable option below pairs a backing field, an internal setter used by the
        /// notification handlers, and a public Set method that also tells the engine.
        /// </summary>
        private bool _useRemoteOffer;
        public bool UseRemoteOffer {
            get { return _useRemoteOffer; }
            internal set { _useRemoteOffer = value; }
        }
        public void SetUseRemoteOffer(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            // The field is written before the request goes out, so UseRemoteOffer reads the new
            // value at once, even if the request later fails and onError runs; the next
            // OnCallState notification then overwrites it with the engine's value.
            _useRemoteOffer = value;
            // Object initializer form; it has the same effect as the field-by-field requests
            // above.
            var request = new CallMethods.SetUseRemoteOffer { CallID = CallID, UseRemoteOffer = value };
            SendRequest(request, onSuccess, onError);
        }
        private bool _allowAudio;
        public bool AllowAudio {
            get { return _allowAudio; }
            internal set { _allowAudio = value; }
        }
        public void SetAllowAudio(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            _allowAudio = value;
            var request = new CallMethods.SetAllowAudio { CallID = CallID, AllowAudio = value };
            SendRequest(request, onSuccess, onError);
        }
        private bool _allowVideo;
        public bool AllowVideo {
            get { return _allowVideo; }
            internal set { _allowVideo = value; }
        }
        public void SetAllowVideo(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            _allowVideo = value;
            var request = new CallMethods.SetAllowVideo { CallID = CallID, AllowVideo = value };
            SendRequest(request, onSuccess, onError);
        }
        private bool _receiveAudio;
        public bool ReceiveAudio {
            get { return _receiveAudio; }
            internal set { _receiveAudio = value; }
        }
        public void SetReceiveAudio(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            _receiveAudio = value;
            var request = new CallMethods.SetReceiveAudio { CallID = CallID, ReceiveAudio = value };
            SendRequest(request, onSuccess, onError);
        }
        private bool _receiveVideo;
        public bool ReceiveVideo {
            get { return _receiveVideo; }
            internal set { _receiveVideo = value; }
        }
        public void SetReceiveVideo(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            _receiveVideo = value;
            var request = new CallMethods.SetReceiveVideo { CallID = CallID, ReceiveVideo = value };
            SendRequest(request, onSuccess, onError);
        }
        private bool _useDynamicBandwidth;
        public bool UseDynamicBandwidth {
            get { return _useDynamicBandwidth; }
            internal set { _useDynamicBandwidth = value; }
        }
        public void SetUseDynamicBandwidth(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            _useDynamicBandwidth = value;
            var request = new CallMethods.SetUseDynamicBandwidth { CallID = CallID, UseDynamicBandwidth = value };
            SendRequest(request, onSuccess, onError);
        }
        private DVMediaMode _allowedAudioMode;
        public DVMediaMode AllowedAudioMode {
            get { return _allowedAudioMode; }
            internal set { _allowedAudioMode = value; }
        }
        public void SetAllowedAudioMode(DVMediaMode value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            _allowedAudioMode = value;
            var request = new CallMethods.SetAllowedAudioMode { CallID = CallID, AllowedAudioMode = value };
            SendRequest(request, onSuccess, onError);
        }
        private DVMediaMode _allowedVideoMode;
        public DVMediaMode AllowedVideoMode {
            get { return _allowedVideoMode; }
            internal set { _allowedVideoMode = value; }
        }
        public void SetAllowedVideoMode(DVMediaMode value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            _allowedVideoMode = value;
            var request = new CallMethods.SetAllowedVideoMode { CallID = CallID, AllowedVideoMode = value };
            SendRequest(request, onSuccess, onError);
        }
        private int _maximumReceiveBitrate;
        public int MaximumReceiveBitrate {
            get { return _maximumReceiveBitrate; }
            internal set { _maximumReceiveBitrate = value; }
        }
        /// <summary>
        /// No bounds are checked here, so zero or negative values are stored and sent unchanged.
        /// </summary>
        public void SetMaximumReceiveBitrate(int value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            _maximumReceiveBitrate = value;
            var request = new CallMethods.SetMaximumReceiveBitrate { CallID = CallID, MaximumReceiveBitrate = value };
            SendRequest(request, onSuccess, onError);
        }
        private int _preferredReceiveBitrate;
        public int PreferredReceiveBitrate {
            get { return _preferredReceiveBitrate; }
            internal set { _preferredReceiveBitrate = value; }
        }
        public void SetPreferredReceiveBitrate(int value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            _preferredReceiveBitrate = value;
            var request = new CallMethods.SetPreferredReceiveBitrate { CallID = CallID, PreferredReceiveBitrate = value };
            SendRequest(request, onSuccess, onError);
        }
        private int _maximumTransmitBitrate;
        public int MaximumTransmitBitrate {
            get { return _maximumTransmitBitrate; }
            internal set { _maximumTransmitBitrate = value; }
        }
        public void SetMaximumTransmitBitrate(int value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            _maximumTransmitBitrate = value;
            var request = new CallMethods.SetMaximumTransmitBitrate { CallID = CallID, MaximumTransmitBitrate = value };
            SendRequest(request, onSuccess, onError);
        }
        private int _minimumTransmitBitrate;
        public int MinimumTransmitBitrate {
            get { return _minimumTransmitBitrate; }
            internal set { _minimumTransmitBitrate = value; }
        }
        public void SetMinimumTransmitBitrate(int value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            _minimumTransmitBitrate = value;
            var request = new CallMethods.SetMinimumTransmitBitrate { CallID = CallID, MinimumTransmitBitrate = value };
            SendRequest(request, onSuccess, onError);
        }
        /// <summary>
        /// The negotiated rates have no Set method and change only when OnCallState carries new
        /// values.
        /// </summary>
        public int NegotiatedTransmitBitrate { get; internal set; }
        public int NegotiatedReceiveBitrate { get; internal set; }
        public string TransferTargetURL { get; internal set; }
        public string TransferTargetDisplayName { get; internal set; }
        /// <summary>
        /// PreviousCall, NumberOfVideoStreams, RemoteCertificate and ConversationID are not
        /// assigned anywhere in this class.
        /// </summary>
        public Call PreviousCall { get; internal set; }
        public IncomingPresentation IncomingPresentation { get; internal set; }
        public OutgoingPresentation OutgoingPresentation { get; internal set; }
        public string IncomingVRCPMessage { get; internal set; }
        private IntPtr _videoWindowHandle;
        public IntPtr VideoWindowHandle {
            get { return _videoWindowHandle; }
            internal set { _videoWindowHandle = value; }
        }
        /// <summary>
        /// The handle is stored as a raw IntPtr and sent as is, with no check here that it refers
        /// to a live window; OnCallState does not update it, so the last value set here stays.
        /// </summary>
        public void SetVideoWindowHandle(IntPtr value, SuccessHandler onSuccess = null, ErrorHandler onError = null) {
            _videoWindowHandle = value;
            var request = new CallMethods.SetVideoWindowHandle { CallID = CallID, VideoWindowHandle = value };
            SendRequest(request, onSuccess, onError);
        }
        public FECCManager FECCManager { get; internal set; }
        public int NumberOfVideoStreams { get; internal set; }
        /// <summary>
        /// The parameters mirror the notification fields, so handlers get the new state without
        /// reading the properties.
        /// </summary>
        public delegate void OnCallStateHandler(Call caller, DVCallState nState, DVCallMode nMode, DVCallMode nNextMode, DVCallReasonCode reasonCode, int sipResultCode);
        /// <summary>
        /// Private backing event with explicit add and remove accessors, so only this class can
        /// raise it; it is null while nobody is subscribed.
        /// </summary>
        private event OnCallStateHandler _onCallState;
        public event OnCallStateHandler OnCallState {
            add { _onCallState += value; }
            remove { _onCallState -= value; }
        }
        /// <summary>
        /// Returns false without touching state when the notification names another call, and true
        /// after applying it. The comparison is ordinal string inequality, so a null CallID on both
        /// sides counts as a match.
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(CallEvents.OnCallState))]
        internal bool OnCallStateInternalHandler(object notification) {
            var n = (CallEvents.OnCallState)notification;
            if( CallID != n.call_CallID ) return false;
            State = n.nState;
            Mode = n.nMode;
            NextMode = n.nNextMode;
            ReasonCode = n.reasonCode;
            SIPResultCode = n.sipResultCode;
            // Replaces the CallInfo object, so references taken earlier keep the old info.
            CallInfo = n.callInfo;
            HasVideo = n.HasVideo;
            AudioMode = n.AudioMode;
            VideoMode = n.VideoMode;
            LyncEmergencyCall = n.LyncEmergencyCall;
            // Writing through the internal setters also overwrites any value a Set method stored
            // locally, so after this the properties show what the engine reports.
            UseRemoteOffer = n.UseRemoteOffer;
            AllowAudio = n.AllowAudio;
            AllowVideo = n.AllowVideo;
            ReceiveAudio = n.ReceiveAudio;
            ReceiveVideo = n.ReceiveVideo;
            AllowedAudioMode = n.AllowedAudioMode;
            AllowedVideoMode = n.AllowedVideoMode;
            MaximumReceiveBitrate = n.MaximumReceiveBitrate;
            PreferredReceiveBitrate = n.PreferredReceiveBitrate;
            MaximumTransmitBitrate = n.MaximumTransmitBitrate;
            MinimumTransmitBitrate = n.MinimumTransmitBitrate;
            NegotiatedTransmitBitrate = n.NegotiatedTransmitBitrate;
            NegotiatedReceiveBitrate = n.NegotiatedReceiveBitrate;
            TransferTargetURL = n.TransferTargetURL;
            TransferTargetDisplayName = n.TransferTargetDisplayName;
            ParkOrbit = n.ParkOrbit;
            ParkRetriever = n.ParkRetriever;
            // Raised last, after every property has been copied, so subscribers that read the call
            // see the new values; if a subscriber throws, the state is already updated.
            if( _onCallState != null ) _onCallState(this, n.nState, n.nMode, n.nNextMode, n.reasonCode, n.sipResultCode);
            return true;
        }
        public delegate void OnUpdatedInfoHandler(Call caller, CallInfo callInfo);
        private event OnUpdatedInfoHandler _onUpdatedInfo;
        public event OnUpdatedInfoHandler OnUpdatedInfo {
            add { _onUpdatedInfo += value; }
            remove { _onUpdatedInfo -= value; }
        }
        /// <summary>
        /// Updates only CallInfo and leaves State and the other properties as they were.
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(CallEvents.OnUpdatedInfo))]
        internal bool OnUpdatedInfoInternalHandler(object notification) {
            var n = (CallEvents.OnUpdatedInfo)notification;
            if( CallID != n.call_CallID ) return false;
            CallInfo = n.callInfo;
            if( _onUpdatedInfo != null ) _onUpdatedInfo(this, n.callInfo);
            return true;
        }
        public delegate void OnTransferOfferedHandler(Call caller, string targetURL, string targetDisplayName);
        private event OnTransferOfferedHandler _onTransferOffered;
        public event OnTransferOfferedHandler OnTransferOffered {
            add { _onTransferOffered += value; }
            remove { _onTransferOffered -= value; }
        }
        /// <summary>
        /// Stores the offered target before raising the event, so a handler can read
        /// TransferTargetURL on this call and then call AcceptTransfer or RejectTransfer.
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(CallEvents.OnTransferOffered))]
        internal bool OnTransferOfferedInternalHandler(object notification) {
            var n = (CallEvents.OnTransferOffered)notification;
            if( CallID != n.call_CallID ) return false;
            TransferTargetURL = n.targetURL;
            TransferTargetDisplayName = n.targetDisplayName;
            if( _onTransferOffered != null ) _onTransferOffered(this, n.targetURL, n.targetDisplayName);
            return true;
        }
        public delegate void OnIncomingPresentationStateHandler(Call caller, DVPresentationState presentationState, DVPresentationReasonCode reasonCode);
        private event OnIncomingPresentationStateHandler _onIncomingPresentationState;
        public event OnIncomingPresentationStateHandler OnIncomingPresentationState {
            add { _onIncomingPresentationState += value; }
            remove { _onIncomingPresentationState -= value; }
        }
        /// <summary>
        /// Writes into the IncomingPresentation child created in the constructor before raising the
        /// event.
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(CallEvents.OnIncomingPresentationState))]
        internal bool OnIncomingPresentationStateInternalHandler(object notification) {
            var n = (CallEvents.OnIncomingPresentationState)notification;
            if( CallID != n.call_CallID ) return false;
            IncomingPresentation.PresentationState = n.presentationState;
            IncomingPresentation.ReasonCode = n.reasonCode;
            if( _onIncomingPresentationState != null ) _onIncomingPresentationState(this, n.presentationState, n.reasonCode);
            return true;
        }
        public delegate void OnOutgoingPresentationStateHandler(Call caller, DVPresentationState presentationState, DVPresentationReasonCode reasonCode);
        private event OnOutgoingPresentationStateHandler _onOutgoingPresentationState;
        public event OnOutgoingPresentationStateHandler OnOutgoingPresentationState {
            add { _onOutgoingPresentationState += value; }
            remove { _onOutgoingPresentationState -= value; }
        }
        /// <summary>
        /// Mirror of the incoming handler, for the OutgoingPresentation child.
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(CallEvents.OnOutgoingPresentationState))]
        internal bool OnOutgoingPresentationStateInternalHandler(object notification) {
            var n = (CallEvents.OnOutgoingPresentationState)notification;
            if( CallID != n.call_CallID ) return false;
            OutgoingPresentation.PresentationState = n.presentationState;
            OutgoingPresentation.ReasonCode = n.reasonCode;
            if( _onOutgoingPresentationState != null ) _onOutgoingPresentationState(this, n.presentationState, n.reasonCode);
            return true;
        }
        public delegate void OnUpdatedFECCStateHandler(Call caller);
        private event OnUpdatedFECCStateHandler _onUpdatedFECCState;
        public event OnUpdatedFECCStateHandler OnUpdatedFECCState {
            add { _onUpdatedFECCState += value; }
            remove { _onUpdatedFECCState -= value; }
        }
        /// <summary>
        /// No property of Call changes here; the event carries only the call itself.
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(CallEvents.OnUpdatedFECCState))]
        internal bool OnUpdatedFECCStateInternalHandler(object notification) {
            var n = (CallEvents.OnUpdatedFECCState)notification;
            if( CallID != n.call_CallID ) return false;
            if( _onUpdatedFECCState != null ) _onUpdatedFECCState(this);
            return true;
        }
        public delegate void OnIncomingVRCPMessageHandler(Call caller, string vrcpMessage);
        private event OnIncomingVRCPMessageHandler _onIncomingVRCPMessage;
        public event OnIncomingVRCPMessageHandler OnIncomingVRCPMessage {
            add { _onIncomingVRCPMessage += value; }
            remove { _onIncomingVRCPMessage -= value; }
        }
        /// <summary>
        /// IncomingVRCPMessage keeps only the latest message, because each notification overwrites
        /// the previous text before the event fires.
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(CallEvents.OnIncomingVRCPMessage))]
        internal bool OnIncomingVRCPMessageInternalHandler(object notification) {
            var n = (CallEvents.OnIncomingVRCPMessage)notification;
            if( CallID != n.call_CallID ) return false;
            IncomingVRCPMessage = n.vrcpMessage;
            if( _onIncomingVRCPMessage != null ) _onIncomingVRCPMessage(this, n.vrcpMessage);
            return true;
        }
    }
}
