using System;
using System.Collections.Generic;
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    /// <summary>
    /// AV conference call
    /// </summary>
    public class Conference : RmepObject
    {
        public delegate void CreateCallSuccessHandler(RmepObject sender, Call result);
        public delegate void AcceptSuccessHandler(RmepObject sender, Call result);
        public delegate void InitializeSuccessHandler(RmepObject sender, Call result);
        public delegate void OnNewConferenceConnectionStateHandler(Conference caller, DVConferenceConnectionState newState, DVConferenceConnectionReasonCode reasonCode);
        public delegate void OnParticipantStateChangedHandler(Conference caller, Participant participant, DVParticipantState newState, DVParticipantReasonCode reasonCode);
        public delegate void OnParticipantLeaveConferenceHandler(Conference caller, Participant participant);
        public delegate void OnParticipantMediaStateChangedHandler(Conference caller, Participant participant, DVParticipantMediaState newState, DVParticipantReasonCode reasonCode);
        public delegate void OnConferenceLockChangedHandler(Conference caller, bool newLockValue, DVConferenceLockReasonCode reasonCode);

        /// <summary>
        /// Constructor
        /// </summary>
        public Conference(Conferences owner)
        {
            // Owner is set before Participants is built so the collection can reach this
            // conference and its owner from the start.
            Owner = owner;
            Participants = new Participants(this);
        }


        /// <summary>
        /// Called when intercomputer object is created
        /// </summary>
        internal void OnCreated()
        {
            // Registration is keyed on ID, so ID must already be set when this runs; the
            // created-notification handler assigns it first.
            AddToClassRegistry();
        }


        /// <summary>
        /// Called when intercomputer object is removed
        /// </summary>
        internal void OnRemoved()
        {
            // The class-registry entry is removed by ID, so ID must not change between creation
            // and removal or the stale entry stays behind. The participants go with it.
            RemoveFromClassRegistry();
            RemoveFromGlobalRegistries();
            Participants.OnRemoved();
        }

        #region Class Registry

        // map of conferences indexed by ID
        static private Dictionary<string, Conference> _registry = new Dictionary<string, Conference>(); 

        /// <summary>
        /// Class registry - add object to registry for future lookup
        /// </summary>
        private void AddToClassRegistry()
        {
            // The indexer assignment overwrites an existing entry with the same ID instead of
            // throwing, so a repeated creation for one ID leaves only the newest object findable.
            var key = ID;
            _registry[key] = this;
        }

        /// <summary>
        /// Removes item from the class registry map
        /// </summary>
        private void RemoveFromClassRegistry()
        {
            var key = ID;
            _registry.Remove(key);
        }

        /// <summary>
        /// Searches class registry for object 
        /// </summary>
        static internal Conference FindInClassRegistry(string key)
        {
            // Returns null for an unknown ID instead of throwing, which is why reply callbacks can
            // hand a null result to onSuccess. A null key makes ContainsKey throw.
            if (!_registry.ContainsKey(key))
                return null;
            return _registry[key];
        }
        #endregion


        #region Read Properties
        /// <summary>
        /// Links back to the conferences
        /// </summary>
        public Conferences Owner { get; internal set; }

        /// <summary>
        /// Links back to the participants
        /// </summary>
        public Participants Participants { get; internal set; }

        /// <summary>
        /// Conference immutable unique ID
        /// </summary>
        public string ID { get; internal set; }

        /// <summary>
        /// Address or URI of conference call
        /// </summary>
        public string URI { get; internal set; }

        /// <summary>
        /// UCMA conversation ID.  Used by connector for joining UCMA conversations
        /// </summary>
        public string ConversationID { get; internal set; }

        /// <summary>
        /// URI of the sender of an incoming invitation
        /// </summary>
        public string InvitationFromURI { get; internal set; }

        /// <summary>
        /// Display name of the sender of an incoming invitation
        /// </summary>
        public string InvitationFromDisplayName { get; internal set; }

        /// <summary>
        /// SIP result code of the connection
        /// </summary>
        public int SIPResultCode { get; internal set; }

        /// <summary>
        /// Links back to the call
        /// </summary>
        public Call Call { get; internal set; }

        /// <summary>
        /// Connection state of this entire conference
        /// </summary>
        public DVConferenceConnectionState ConnectionState { get; internal set; }

        /// <summary>
        /// Reason code of the connection state of this entire conference
        /// </summary>
        public DVConferenceConnectionReasonCode ConnectionReasonCode { get; internal set; }

        /// <summary>
        /// Aggregated media state of all participants in the conference.
        /// </summary>
        public DVParticipantsMediaState ParticipantsMediaState { get; internal set; }

        /// <summary>
        /// Whether the conference lock may be modified
        /// </summary>
        public bool CanModifyConferenceLock { get; internal set; }

        /// <summary>
        /// Is the conference locked down
        /// </summary>
        public bool IsLocked { get; internal set; }

        /// <summary>
        /// What happened with the lock
        /// </summary>
        public DVConferenceLockReasonCode LockReasonCode { get; internal set; }
        #endregion


        #region Methods

        /// <summary>
        /// Calls conference using default audio/video media type
        /// </summary>
        public void CreateCall(CreateCallSuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // Request structs start from default, so every field not set below goes out with its
            // default value.
            MediaEngine.Model.ConferenceMethods.CreateCall request = default(MediaEngine.Model.ConferenceMethods.CreateCall);
            request.ID = ID;
            // The reply carries only a call ID; the Call object is looked up locally, so it
            // resolves only if the call-created notification has already registered that ID.
            SendRequestGetResultInternal(request, (sender, reply) =>
                                                         {
                                                             // A reply of another type makes this cast throw
                                                             // inside the callback.
                                                             var callId = ((MediaEngine.Model.ConferenceMethods.CreateCallReply)reply).CallID;
                                                             // May be null when no call with this ID is
                                                             // registered; that null is passed to onSuccess as
                                                             // is.
                                                             var result = MediaEngine.Model.Call.FindInClassRegistry(callId);
                                                             if (onSuccess != null)
                                                                 onSuccess(this, result);
                                                         }, onError);
        }

        /// <summary>
        /// In conjunction with another call, initializes a new incoming call into an ongoing conversation
        /// </summary>
        public void Initialize(InitializeSuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            MediaEngine.Model.ConferenceMethods.Initialize request = default(MediaEngine.Model.ConferenceMethods.Initialize);
            request.ID = ID;
            // Same lookup pattern as CreateCall: the result depends on the Call already being in
            // its class registry when the reply arrives.
            SendRequestGetResultInternal(request, (sender, reply) =>
                                                         {
                                                             var callId = ((MediaEngine.Model.ConferenceMethods.InitializeReply)reply).CallID;
                                                             var result = MediaEngine.Model.Call.FindInClassRegistry(callId);
                                                             if (onSuccess != null)
                                                                 onSuccess(this, result);
                                                         }, onError);
        }


        /// <summary>
        /// Accepts incoming AV call 
        /// </summary>
        public void Accept(AcceptSuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            MediaEngine.Model.ConferenceMethods.Accept request = default(MediaEngine.Model.ConferenceMethods.Accept);
            request.ID = ID;
            // Same lookup pattern as CreateCall: onSuccess receives null if the accepted call is
            // not yet registered.
            SendRequestGetResultInternal(request, (sender, reply) =>
                                                         {
                                                             var callId = ((MediaEngine.Model.ConferenceMethods.AcceptReply)reply).CallID;
                                                             var result = MediaEngine.Model.Call.FindInClassRegistry(callId);
                                                             if (onSuccess != null)
                                                                 onSuccess(this, result);
                                                         }, onError);
        }

        /// <summary>
        /// Rejects incoming call
        /// </summary>
        public void Reject(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            MediaEngine.Model.ConferenceMethods.Reject request = default(MediaEngine.Model.ConferenceMethods.Reject);
            request.ID = ID;
            // Only success or failure comes back; local state changes arrive later through
            // notifications, not from this call.
            SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Leaves conference
        /// </summary>
        public void Leave(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            MediaEngine.Model.ConferenceMethods.Leave request = default(MediaEngine.Model.ConferenceMethods.Leave);
            request.ID = ID;
            // ConnectionState is not changed here; it changes only when the engine sends the
            // connection-state notification.
            SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Mute all active participants
        /// </summary>
        /// <param name="bIncludingSelf">Mute own client as well</param>
        public void MuteAll(bool bIncludingSelf, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            MediaEngine.Model.ConferenceMethods.MuteAll request = default(MediaEngine.Model.ConferenceMethods.MuteAll);
            request.ID = ID;
            // The flag is sent as given; whether the local client is muted is decided by the
            // engine.
            request.bIncludingSelf = bIncludingSelf;
            SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Unmute all participants
        /// </summary>
        public void UnmuteAll(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            MediaEngine.Model.ConferenceMethods.UnmuteAll request = default(MediaEngine.Model.ConferenceMethods.UnmuteAll);
            request.ID = ID;
            SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Removes a finished conference from conferences list
        /// </summary>
        public void Remove(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            MediaEngine.Model.ConferenceMethods.Remove request = default(MediaEngine.Model.ConferenceMethods.Remove);
            request.ID = ID;
            // The conference leaves the local collection and registries only when the engine sends
            // the removed notification, not when this call succeeds.
            SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Locks conference down so that no further participants might join
        /// </summary>
        public void ModifyLock(bool lockValue, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            MediaEngine.Model.ConferenceMethods.ModifyLock request = default(MediaEngine.Model.ConferenceMethods.ModifyLock);
            request.ID = ID;
            // IsLocked is not changed optimistically; it is updated only by the lock-changed
            // notification.
            request.lockValue = lockValue;
            SendRequest(request, onSuccess, onError);
        }

        #endregion

        #region Events

        /// <summary>
        /// Public add and remove forward to this private field so the handler below can test it for
        /// null and invoke it.
        /// </summary>
        private event OnNewConferenceConnectionStateHandler _onNewConferenceConnectionState;
        /// <summary>
        /// Event for onNewConferenceConnectionState
        /// </summary>
        public event OnNewConferenceConnectionStateHandler OnNewConferenceConnectionState
        {
            add { _onNewConferenceConnectionState += value; }
            remove { _onNewConferenceConnectionState -= value; }
        }

        /// <summary>
        /// Notification handler for onNewConferenceConnectionState
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(MediaEngine.Model.ConferenceEvents.OnNewConferenceConnectionState))]
        internal bool OnNewConferenceConnectionStateInternalHandler(Object notification)
        {
            // The dispatcher passes an object of the notification type named in the attribute, so
            // this cast matches that attribute.
            var evnt = (MediaEngine.Model.ConferenceEvents.OnNewConferenceConnectionState)notification;

            // Each Conference receives every notification of this type; returning false for
            // another conference's ID lets the next instance try it.
            if(this.ID != evnt.conference_ID) 
                return false;		// notification passed to base class
            
            // State is stored before listeners run, so a handler reading ConnectionState sees the
            // new value.
            this.ConnectionState = evnt.newState;
            this.ConnectionReasonCode = evnt.reasonCode;

            // trigger event notification
            if (_onNewConferenceConnectionState != null)
                _onNewConferenceConnectionState(this, evnt.newState, evnt.reasonCode);
        
            // True stops further dispatch of this notification to other handlers.
            return true;		// handled
        }

        private event OnParticipantStateChangedHandler _onParticipantStateChanged;
        /// <summary>
        /// Event for onParticipantStateChanged
        /// </summary>
        public event OnParticipantStateChangedHandler OnParticipantStateChanged
        {
            add { _onParticipantStateChanged += value; }
            remove { _onParticipantStateChanged -= value; }
        }

        /// <summary>
        /// Notification handler for onParticipantStateChanged
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(MediaEngine.Model.ConferenceEvents.OnParticipantStateChanged))]
        internal bool OnParticipantStateChangedInternalHandler(Object notification)
        {
            // The participant-state notification follows the same routing rule: match on
            // conference ID, otherwise return false.
            var evnt = (MediaEngine.Model.ConferenceEvents.OnParticipantStateChanged)notification;

            if (this.ID != evnt.conference_ID)
                return false;		// notification passed to base class

            var participant_uri = evnt.participant_URI;
            // The participant is looked up by URI; what FindItem does for an unknown URI decides
            // whether the next line can run.
            var participant = Participants.FindItem(participant_uri);
            // State and reason are written before the event fires so listeners read current values
            // from the participant.
            participant.State = evnt.newState;
            participant.ReasonCode = evnt.reasonCode;

            // trigger event notification
            if (_onParticipantStateChanged != null)
                _onParticipantStateChanged(this, participant, evnt.newState, evnt.reasonCode);
        
            return true;		// handled
        }

        private event OnParticipantLeaveConferenceHandler _onParticipantLeaveConference;
        /// <summary>
        /// Event for onParticipantLeaveConference
        /// </summary>
        public event OnParticipantLeaveConferenceHandler OnParticipantLeaveConference
        {
            add { _onParticipantLeaveConference += value; }
            remove { _onParticipantLeaveConference -= value; }
        }

        /// <summary>
        /// Notification handler for onParticipantLeaveConference
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(MediaEngine.Model.ConferenceEvents.OnParticipantLeaveConference))]
        internal bool OnParticipantLeaveConferenceInternalHandler(Object notification)
        {
            // Leave notifications are matched to this conference by ID like the other
            // notifications.
            var evnt = (MediaEngine.Model.ConferenceEvents.OnParticipantLeaveConference)notification;

            if (this.ID != evnt.conference_ID)
                return false;		// notification passed to base class

            var participant_uri = evnt.participant_URI;
            // The participant is only looked up here, not removed, so listeners still get the
            // object with its last state.
            var participant = Participants.FindItem(participant_uri);

            // trigger event notification
            if (_onParticipantLeaveConference != null)
                _onParticipantLeaveConference(this, participant);
        
            return true;		// handled
        }

        private event OnParticipantMediaStateChangedHandler _onParticipantMediaStateChanged;
        /// <summary>
        /// Event for onParticipantMediaStateChanged
        /// </summary>
        public event OnParticipantMediaStateChangedHandler OnParticipantMediaStateChanged
        {
            add { _onParticipantMediaStateChanged += value; }
            remove { _onParticipantMediaStateChanged -= value; }
        }

        /// <summary>
        /// Notification handler for onParticipantMediaStateChanged
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(MediaEngine.Model.ConferenceEvents.OnParticipantMediaStateChanged))]
        internal bool OnParticipantMediaStateChangedInternalHandler(Object notification)
        {
            var evnt = (MediaEngine.Model.ConferenceEvents.OnParticipantMediaStateChanged)notification;

            if (this.ID != evnt.conference_ID)
                return false;		// notification passed to base class

            var participant_uri = evnt.participant_URI;
            // Lookup by participant URI, as in the state-changed handler.
            var participant = Participants.FindItem(participant_uri);
            // Media state and the shared ReasonCode are both overwritten, so ReasonCode reflects
            // whichever of state or media changed last.
            participant.MediaState = evnt.newState;
            participant.ReasonCode = evnt.reasonCode;

            // trigger event notification
            if (_onParticipantMediaStateChanged != null)
                _onParticipantMediaStateChanged(this, participant, evnt.newState, evnt.reasonCode);
        
            return true;		// handled
        }

        private event OnConferenceLockChangedHandler _onConferenceLockChanged;
        /// <summary>
        /// Event for onConferenceLockChanged
        /// </summary>
        public event OnConferenceLockChangedHandler OnConferenceLockChanged
        {
            add { _onConferenceLockChanged += value; }
            remove { _onConferenceLockChanged -= value; }
        }

        /// <summary>
        /// Notification handler for onConferenceLockChanged
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(MediaEngine.Model.ConferenceEvents.OnConferenceLockChanged))]
        internal bool OnConferenceLockChangedInternalHandler(Object notification)
        {
            var evnt = (MediaEngine.Model.ConferenceEvents.OnConferenceLockChanged)notification;

            if (this.ID != evnt.conference_ID)
                return false;		// notification passed to base class

            // The lock value and reason are stored before listeners run, so handlers see the new
            // IsLocked.
            this.IsLocked = evnt.newLockValue;
            this.LockReasonCode = evnt.reasonCode;

            // trigger event notification
            if (_onConferenceLockChanged != null)
                _onConferenceLockChanged(this, evnt.newLockValue, evnt.reasonCode);
        
            return true;		// handled
        }

        #endregion
    }
}
