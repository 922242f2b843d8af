/*
 * Mirrors one CSTA session held by the engine. Each action method builds a request payload tagged
 * with this session's CallID and passes it to the RmepObject base. Engine notifications come back
 * through the attributed handlers, which first update the cached properties and then raise the
 * matching public event. A static registry maps CallID to session. The order is: set CallID, call
 * OnCreated to register, let notifications flow, then call OnRemoved to unregister.
 */
namespace MediaEngine.Model
{
    using MediaEngine.RMEP;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a CSTA session: call control requests and responses exchanged with a remote
    /// party over one SIP dialog.
    /// </summary>
    public class CSTASession : RmepObject
    {
        /// <summary>
        /// Static, so shared by every CSTASessions collection and keyed by CallID.
        /// </summary>
        private static Dictionary<string, CSTASession> _registry = new Dictionary<string, CSTASession>();

        /// <summary>
        /// Only Owner is set here; CallID and every cached value arrive later through the internal
        /// setters or the notification handlers.
        /// </summary>
        public CSTASession(CSTASessions owner)
        {
            this.Owner = owner;
        }

        internal void OnCreated()
        {
            // Keyed by CallID, so CallID must be set before OnCreated.
            AddToClassRegistry();
        }

        internal void OnRemoved()
        {
            // Removal goes by CallID, so CallID must still hold the value it had when OnCreated
            // ran, or the registry entry is left behind.
            RemoveFromClassRegistry();
            RemoveFromGlobalRegistries();
        }

        private void AddToClassRegistry()
        {
            // The indexer overwrites, so a second session with the same CallID replaces the first
            // in the registry instead of throwing as Add would.
            _registry[this.CallID] = this;
        }

        private void RemoveFromClassRegistry()
        {
            // Removal is by key alone, so it drops whichever session currently holds this CallID;
            // an absent key is ignored, so a repeated OnRemoved is harmless here.
            _registry.Remove(this.CallID);
        }

        /// <summary>
        /// Unknown CallIDs yield null rather than KeyNotFoundException.
        /// </summary>
        internal static CSTASession FindInClassRegistry(string key)
        {
            // Dictionary rejects a null key, so a null key throws ArgumentNullException here
            // instead of returning null.
            if (!_registry.ContainsKey(key))
            {
                return null;
            }
            return _registry[key];
        }

        /// <summary>
        /// Returns the container object for this child object.
        /// </summary>
        public CSTASessions Owner { internal set; get; }

        //     PROPERTIES.

        public String CallID { internal set; get; }
        /// <summary>
        /// Set together with ReasonCode by the state notification handler, before the event is
        /// raised, so a subscriber reading caller.State sees the new value.
        /// </summary>
        public CSTASessionState State { internal set; get; }
        public DVCSTAReasonCode ReasonCode { internal set; get; }
        /// <summary>
        /// These two hold only the most recent incoming request; each OnIncomingRequest overwrites
        /// them, and a timeout does not clear them.
        /// </summary>
        public int NextIncomingRequestID { internal set; get; }
        public String NextIncomingRequest { internal set; get; }
        /// <summary>
        /// Updated by each OnIncomingResponse, so NextIncomingResponseID is the value to pass to
        /// ConsumeResponse when answers are handled one at a time.
        /// </summary>
        public int NextIncomingResponseID { internal set; get; }
        public int NextIncomingResponseSIPResultCode { internal set; get; }
        public String NextIncomingResponse { internal set; get; }
        /// <summary>
        /// The three Failed* properties are written together by the failure handler and keep the
        /// last failure until the next one arrives.
        /// </summary>
        public int FailedRequestID { internal set; get; }
        public String FailedRequest { internal set; get; }
        public int FailedRequestSIPResultCode { internal set; get; }

        //     METHODS.

        /// <summary>
        /// Sends a CSTA request to the remote party; its answer arrives as OnIncomingResponse.
        /// </summary>
        public void SendRequest(String request, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // CallID is read at call time and copied into the payload, so it must already be set;
            // a session whose CallID is still null sends a request naming no session.
            base.SendRequest(new CSTASessionMethods.SendRequest { CallID = this.CallID, request = request }, onSuccess, onError);
        }

        /// <summary>
        /// Answers the incoming request with the given ID (from OnIncomingRequest).
        /// </summary>
        public void SendResponse(int requestID, String response, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // requestID is the ID delivered by OnIncomingRequest, or NextIncomingRequestID for the
            // latest request.
            base.SendRequest(new CSTASessionMethods.SendResponse { CallID = this.CallID, requestID = requestID, response = response }, onSuccess, onError);
        }

        /// <summary>
        /// Refuses the incoming request with the given ID and SIP result code.
        /// </summary>
        public void RejectRequest(int requestID, int SIPResultCode, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            base.SendRequest(new CSTASessionMethods.RejectRequest { CallID = this.CallID, requestID = requestID, SIPResultCode = SIPResultCode }, onSuccess, onError);
        }

        /// <summary>
        /// Acknowledges the response with the given ID (from OnIncomingResponse).
        /// </summary>
        public void ConsumeResponse(int responseID, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // responseID is the ID delivered by OnIncomingResponse, or NextIncomingResponseID for
            // the latest response.
            base.SendRequest(new CSTASessionMethods.ConsumeResponse { CallID = this.CallID, responseID = responseID }, onSuccess, onError);
        }

        public void Hangup(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // This only sends the request; in this class, State changes only when the state
            // notification handler runs.
            base.SendRequest(new CSTASessionMethods.Hangup { CallID = this.CallID }, onSuccess, onError);
        }

        /// <summary>
        /// The session leaves CSTASessions when the engine sends OnCSTASessionRemoved.
        /// </summary>
        public void Remove(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // This does not call OnRemoved, so the registry entry remains until the library calls
            // OnRemoved.
            base.SendRequest(new CSTASessionMethods.Remove { CallID = this.CallID }, onSuccess, onError);
        }

        //     EVENTS.

        public delegate void OnCSTASessionStateHandler(CSTASession caller, CSTASessionState newState, DVCSTAReasonCode reasonCode);
        /// <summary>
        /// Each public event wraps a private delegate through add and remove, so outside code can
        /// subscribe but only this class can raise it; the events below follow the same pattern.
        /// </summary>
        private event OnCSTASessionStateHandler _onCSTASessionState;
        public event OnCSTASessionStateHandler OnCSTASessionState
        {
            add { _onCSTASessionState += value; }
            remove { _onCSTASessionState -= value; }
        }

        /// <summary>
        /// Every session receives every notification of this type and takes only its own.
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(CSTASessionEvents.OnCSTASessionState))]
        internal bool OnCSTASessionStateInternalHandler(Object notification)
        {
            var n = (CSTASessionEvents.OnCSTASessionState)notification;
            // If sessions A and B both receive a notification for B's CallID, A returns false and
            // changes nothing, and B updates its state and returns true.
            if (this.CallID != n.session_CallID) return false;
            this.State = n.newState;
            this.ReasonCode = n.reasonCode;
            // With no subscribers the delegate is null and nothing is invoked; the cached State is
            // still updated.
            if (_onCSTASessionState != null) _onCSTASessionState(this, n.newState, n.reasonCode);
            return true;
        }

        public delegate void OnIncomingRequestHandler(CSTASession caller, int requestID, String request);
        private event OnIncomingRequestHandler _onIncomingRequest;
        public event OnIncomingRequestHandler OnIncomingRequest
        {
            add { _onIncomingRequest += value; }
            remove { _onIncomingRequest -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(CSTASessionEvents.OnIncomingRequest))]
        internal bool OnIncomingRequestInternalHandler(Object notification)
        {
            var n = (CSTASessionEvents.OnIncomingRequest)notification;
            if (this.CallID != n.session_CallID) return false;
            // The ID and text are cached before subscribers run, so a handler can answer through
            // NextIncomingRequestID as well as through its own arguments.
            this.NextIncomingRequestID = n.requestID;
            this.NextIncomingRequest = n.request;
            if (_onIncomingRequest != null) _onIncomingRequest(this, n.requestID, n.request);
            return true;
        }

        public delegate void OnIncomingRequestTimeoutHandler(CSTASession caller, int requestID, String request);
        private event OnIncomingRequestTimeoutHandler _onIncomingRequestTimeout;
        public event OnIncomingRequestTimeoutHandler OnIncomingRequestTimeout
        {
            add { _onIncomingRequestTimeout += value; }
            remove { _onIncomingRequestTimeout -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(CSTASessionEvents.OnIncomingRequestTimeout))]
        internal bool OnIncomingRequestTimeoutInternalHandler(Object notification)
        {
            var n = (CSTASessionEvents.OnIncomingRequestTimeout)notification;
            // No property changes on a timeout, so NextIncomingRequestID may still hold the ID of
            // the timed-out request.
            if (this.CallID != n.session_CallID) return false;
            if (_onIncomingRequestTimeout != null) _onIncomingRequestTimeout(this, n.requestID, n.request);
            return true;
        }

        public delegate void OnIncomingResponseHandler(CSTASession caller, int responseID, String request, String response);
        private event OnIncomingResponseHandler _onIncomingResponse;
        public event OnIncomingResponseHandler OnIncomingResponse
        {
            add { _onIncomingResponse += value; }
            remove { _onIncomingResponse -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(CSTASessionEvents.OnIncomingResponse))]
        internal bool OnIncomingResponseInternalHandler(Object notification)
        {
            var n = (CSTASessionEvents.OnIncomingResponse)notification;
            if (this.CallID != n.session_CallID) return false;
            this.NextIncomingResponseID = n.responseID;
            // Only the response ID and text are cached; the original request text reaches
            // subscribers through the event alone.
            this.NextIncomingResponse = n.sResponse;
            if (_onIncomingResponse != null) _onIncomingResponse(this, n.responseID, n.request, n.sResponse);
            return true;
        }

        public delegate void OnIncomingResponseFailureHandler(CSTASession caller, int failedRequestID, String failedRequest, int failedRequestSIPResultCode);
        private event OnIncomingResponseFailureHandler _onIncomingResponseFailure;
        public event OnIncomingResponseFailureHandler OnIncomingResponseFailure
        {
            add { _onIncomingResponseFailure += value; }
            remove { _onIncomingResponseFailure -= value; }
        }

        [RmepNotificationHandler(notificationType = typeof(CSTASessionEvents.OnIncomingResponseFailure))]
        internal bool OnIncomingResponseFailureInternalHandler(Object notification)
        {
            var n = (CSTASessionEvents.OnIncomingResponseFailure)notification;
            if (this.CallID != n.session_CallID) return false;
            // All three failure values are stored before the event is raised, so subscribers see a
            // consistent set in the properties.
            this.FailedRequestID = n.failedRequestId;
            this.FailedRequest = n.failedRequest;
            this.FailedRequestSIPResultCode = n.failedRequestSIPResultCode;
            if (_onIncomingResponseFailure != null) _onIncomingResponseFailure(this, n.failedRequestId, n.failedRequest, n.failedRequestSIPResultCode);
            return true;
        }
    }
}
