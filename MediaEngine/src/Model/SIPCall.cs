/*
 * Represents one SIP call held by a SIPCalls collection and sends per-call SIP requests for it. A
 * static map shared by every instance indexes calls by CallID. OnCreated adds this object to it,
 * OnRemoved takes it out, and FindInClassRegistry lets SIPCalls.CreateNewCall and AcceptTransfer
 * turn a CallID from a reply into an object. Each request method copies this call's CallID and its
 * arguments into a request object and sends it. State comes back through notification handlers
 * that ignore any notification for another CallID, copy the new values into the properties and
 * then raise the matching public event.
 */
using System.Collections.Generic;
using System.Linq;
using MediaEngine.RMEP;
 
using MediaEngine.Model;
namespace MediaEngine.Model
{
    public class SIPCall : RmepObject
    {
        /// <summary>
        /// Static, so it spans every SIPCall under every SIPCalls owner; keys are CallIDs, so a
        /// lookup finds at most one call per id across all of them.
        /// </summary>
        private static Dictionary<string, SIPCall> _registry = new Dictionary<string, SIPCall>();

        public SIPCall(SIPCalls owner)
        {
            Owner = owner;
            // Starts with an empty CallInfo so the property is non-null before an OnCallState
            // notification replaces it.
            CallInfo = new CallInfo();
        }
        internal void OnCreated()
        {
			// CallID must already be set because it is the registry key; SIPCalls assigns it
			// before calling this.
			AddToClassRegistry();
        }
        internal void OnRemoved()
        {
			// Removal uses the current CallID, so the id has to be the same as when OnCreated ran
			// or the old entry stays in the registry.
			RemoveFromClassRegistry();
            RemoveFromGlobalRegistries();
        }
		private void AddToClassRegistry()
        {
            string key = CallID;
            // Indexer assignment replaces any earlier entry with the same id instead of throwing,
            // unlike the owner's AddItem.
            _registry[key] = this;
        }
        private void RemoveFromClassRegistry()
        {
            string key = CallID;
            _registry.Remove(key);
        }
        internal static SIPCall FindInClassRegistry(string key)
        {
            // An absent id returns null; a null key makes ContainsKey throw ArgumentNullException.
            if (!_registry.ContainsKey(key))
            {
                return null;
            }
            return _registry[key];
        }

        public SIPCalls Owner { get; internal set; }
        
        public void Invite(
            string sdp, 
            SuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            // None of the request methods below change local properties; those change only in the
            // notification handlers and in SetUseRemoteOffer.
            var args = new SIPCallMethods.Invite();
            args.CallID = CallID;
            args.sdp = sdp;
            SendRequest(args, onSuccess, onError);
        }
        
        
        public void Answer(
            string sdp, 
            SuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            var args = new SIPCallMethods.Answer();
            args.CallID = CallID;
            args.sdp = sdp;
            SendRequest(args, onSuccess, onError);
        }
        
        
        public void Refuse(
            int responseCode, 
            SuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            var args = new SIPCallMethods.Refuse();
            args.CallID = CallID;
            // The response code is sent as given, with no range check here.
            args.responseCode = responseCode;
            SendRequest(args, onSuccess, onError);
        }
        
        
        public void Reinvite(
            string sdp, 
            SuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            var args = new SIPCallMethods.Reinvite();
            args.CallID = CallID;
            args.sdp = sdp;
            SendRequest(args, onSuccess, onError);
        }
        
        
        public void AcceptReinvite(
            string sdp, 
            SuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            var args = new SIPCallMethods.AcceptReinvite();
            args.CallID = CallID;
            args.sdp = sdp;
            SendRequest(args, onSuccess, onError);
        }
        
        
        public void RejectReinvite(
            int responseCode, 
            SuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            var args = new SIPCallMethods.RejectReinvite();
            args.CallID = CallID;
            args.responseCode = responseCode;
            SendRequest(args, onSuccess, onError);
        }
        
        
        public void Hangup(
            SuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            var args = new SIPCallMethods.Hangup();
            args.CallID = CallID;
            SendRequest(args, onSuccess, onError);
        }
        
        
        public void Remove(
            SuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            // This is a separate request from Hangup; the object stays in the registry and in its
            // owner's map until SIPCalls handles OnCallRemoved.
            var args = new SIPCallMethods.Remove();
            args.CallID = CallID;
            SendRequest(args, onSuccess, onError);
        }
        
        
        public void Transfer(
            string targetURL, 
            string targetDisplayName, 
            SuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            var args = new SIPCallMethods.Transfer();
            args.CallID = CallID;
            args.targetURL = targetURL;
            args.targetDisplayName = targetDisplayName;
            SendRequest(args, onSuccess, onError);
        }
        
        
        public void AcceptTransfer(
            AcceptTransferSuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            var args = new SIPCallMethods.AcceptTransfer();
            args.CallID = CallID;
            // send the request
            SendRequestGetResultInternal(
                args,
                (sender, reply) => // on success
                {
                    // get the new CallID from the reply and lookup that result via class registry
                    SIPCall result = FindInClassRegistry(((SIPCallMethods.AcceptTransferReply)reply).CallID);
                    // call back to the user function if one is given
                    if (onSuccess != null)
                    {
                        // this is passed as sender in place of the lambda's own sender.
                        onSuccess(this, result);
                    }
                },
                onError);
        }
        public delegate void AcceptTransferSuccessHandler(RmepObject sender, SIPCall result);
        
        
        public void RejectTransfer(
            SuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            var args = new SIPCallMethods.RejectTransfer();
            args.CallID = CallID;
            SendRequest(args, onSuccess, onError);
        }
        
        
                
        public void Park(
            SuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            var args = new SIPCallMethods.Park();
            args.CallID = CallID;
            SendRequest(args, onSuccess, onError);
        }
        
        
                
        public void Redirect(
            int sipResultCode, 
            string targetURL, 
            SuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            var args = new SIPCallMethods.Redirect();
            args.CallID = CallID;
            args.sipResultCode = sipResultCode;
            args.targetURL = targetURL;
            SendRequest(args, onSuccess, onError);
        }
        
        
        public string CallID { get; internal set; }
        public string ConversationID { get; internal set; }
        public DVCallState State { get; internal set; }
        public DVCallMode Mode { get; internal set; }
        public DVCallMode NextMode { get; internal set; }
        public DVCallReasonCode ReasonCode { get; internal set; }
        public int SIPResultCode { get; internal set; }
        public string CurrentOffer { get; internal set; }
        public string CurrentAnswer { get; internal set; }
        public bool LyncEmergencyCall { get; internal set; }
        public string ParkOrbit { get; internal set; }
        public string ParkRetriever { get; internal set; }
        /// <summary>
        /// Replaced as a whole by each OnCallState notification, not merged.
        /// </summary>
        public CallInfo CallInfo { get; internal set; }
        
        private bool _useRemoteOffer;
        public bool UseRemoteOffer 
        { 
            get
            {
                return _useRemoteOffer;
            }
            internal set
            {
                // Only stores the value and sends nothing, unlike SetUseRemoteOffer.
                _useRemoteOffer = value;
            }
        }
        
        public void SetUseRemoteOffer(
            bool value,
            SuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            // The field changes before the request is sent, so UseRemoteOffer reports the new
            // value at once whatever the reply; the next OnCallState sets it again from the
            // notification.
            _useRemoteOffer = value;
            var args = new SIPCallMethods.SetUseRemoteOffer();
            args.CallID = CallID;
            args.UseRemoteOffer = value;
            SendRequest(args, onSuccess, onError);
        }
        public string TransferTargetURL { get; internal set; }
        public string TransferTargetDisplayName { get; internal set; }
        
        // calls events
        public event OnCallStateHandler OnCallState;
        public delegate void OnCallStateHandler(
            SIPCall caller, 
            DVCallState nState, 
            DVCallMode nMode, 
            DVCallMode nNextMode, 
            DVCallReasonCode reasonCode, 
            int sipResultCode);

        [RmepNotificationHandler(notificationType=typeof(SIPCallEvents.OnCallState))]
        internal bool OnCallStateInternalHandler(object notification)
        {
            var args = (SIPCallEvents.OnCallState)notification;
            // filter by call id
            if (CallID != args.call_CallID)
            {
                // A notification for another call returns false with no state change and no event.
                return false;
            }
            
            // update the nested values
            // state member
            State = args.nState;
            Mode = args.nMode;
            NextMode = args.nNextMode;
            ReasonCode = args.reasonCode;
            SIPResultCode = args.sipResultCode;
            CurrentOffer = args.CurrentOffer;
            CurrentAnswer = args.CurrentAnswer;
            // Replaces the CallInfo created in the constructor with the notification's object.
            CallInfo = args.callInfo;
            LyncEmergencyCall = args.LyncEmergencyCall;
            UseRemoteOffer = args.UseRemoteOffer;
            TransferTargetURL = args.TransferTargetURL;
            TransferTargetDisplayName = args.TransferTargetDisplayName;
            ParkOrbit = args.ParkOrbit;
            // CallID and ConversationID are not updated here and keep the values set at creation.
            ParkRetriever = args.ParkRetriever;
            
            if (OnCallState != null)
            {
                // The properties are already updated when subscribers run, so they can read
                // CurrentOffer, CurrentAnswer or CallInfo, which are not event arguments.
                OnCallState(this, args.nState, args.nMode, args.nNextMode, args.reasonCode, args.sipResultCode);
            }
            return true;
        }
        
        public event OnTransferOfferedHandler OnTransferOffered;
        public delegate void OnTransferOfferedHandler(
            SIPCall caller,
            string targetURL,
            string targetDisplayName);

        [RmepNotificationHandler(notificationType=typeof(SIPCallEvents.OnTransferOffered))]
        internal bool OnTransferOfferedInternalHandler(object notification)
        {
            var args = (SIPCallEvents.OnTransferOffered)notification;
            // filter by call id
            if (CallID != args.call_CallID)
            {
                return false;
            }
            
            // update the nested values
            TransferTargetURL = args.targetURL;
            // Stored before the event is raised so that a subscriber can also read the target from
            // the properties.
            TransferTargetDisplayName = args.targetDisplayName;
            
            if (OnTransferOffered != null)
            {
                OnTransferOffered(this, args.targetURL, args.targetDisplayName);
            }
            return true;
        }
        
        public event OnVideoIFrameRequestedHandler OnVideoIFrameRequested;
        public delegate void OnVideoIFrameRequestedHandler(
            SIPCall caller);

        [RmepNotificationHandler(notificationType=typeof(SIPCallEvents.OnVideoIFrameRequested))]
        internal bool OnVideoIFrameRequestedInternalHandler(object notification)
        {
            var args = (SIPCallEvents.OnVideoIFrameRequested)notification;
            // filter by call id
            if (CallID != args.call_CallID)
            {
                return false;
            }
            
            // Nothing is stored for this notification; it is only passed on to this call's
            // subscribers.
            if (OnVideoIFrameRequested != null)
            {
                OnVideoIFrameRequested(this);
            }
            return true;
        }
    }
}
