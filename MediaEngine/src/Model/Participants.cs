namespace MediaEngine.Model
{
    using MediaEngine.RMEP;
	using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
	using Newtonsoft.Json;

    /// <summary>
    /// Handles the participants contained as part of a conference call.
    /// </summary>
	public class Participants : RmepObject
    {
        /// <summary>
        /// Participants of one conference keyed by URI; AddItem throws on a duplicate URI.
        /// </summary>
        private Dictionary<string, Participant> _participants;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Participants(Conference owner)
        {
            this.Owner = owner;

            this._participants = new Dictionary<string, Participant>();
        }

        internal void OnCreated()
        {
        }

        internal void OnRemoved()
        {
            CleanupParticipantsOnDisconnected();
            RemoveFromGlobalRegistries();
        }

        /// <summary>
        /// Returns the container object for this child object.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        public Conference Owner
        {
            internal set; get;
        }

        /// <summary>
        /// Returns the Participants as a ReadOnlyDictionary.
        /// </summary>
        /// <returns>The Participants map.</returns>
        public ReadOnlyDictionary<string, Participant> AsReadOnlyMap()
        {
            return new ReadOnlyDictionary<string,Participant>(this._participants);
        }

        /// <summary>
        /// Keyed by URI, which must be set first; Dictionary.Add throws on a duplicate or null URI.
        /// </summary>
        internal void AddItem(Participant item)
        {
            // KEY
            var itemKey = item.URI;
            this._participants.Add(itemKey, item);
        }

        internal Participant FindItem(string key)
        {
            // Throws KeyNotFoundException for an unknown URI instead of returning null.
            return this._participants[key];
        }

        /// <summary>
        /// Returns null when the URI is absent, so removal of an unknown participant does not
        /// throw.
        /// </summary>
        internal Participant FindAndDeleteItem(string key)
        {
            Participant removedItem;
            if (!this._participants.TryGetValue(key, out removedItem))
            {
                return null;
            }
            this._participants.Remove(key);
            return removedItem;
        }

        [RmepOnDisconnectedHandler]
        internal void CleanupParticipantsOnDisconnected()
        {
            // Each participant drops its class and global registry entries before the map is
            // cleared.
            foreach (Participant thisValue in this._participants.Values)
            {
                thisValue.OnRemoved();
            }
            // Cleared after enumeration because changing the Dictionary during the foreach would
            // throw.
            this._participants.Clear();
        }

        //     METHODS.

        /// <summary>
        /// Adds the local participant into the call. This is used for scenarios such as dual bridging where the local endpoint injects itself into the conference call.
        /// Note that the call must be an active conference call (DVCallState state equal to DVCallState_CONF or DVCallState_HELD) in order to call this method.
        /// </summary>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void AddSelf(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // The request carries no fields; the engine applies it to the conference this
            // collection belongs to.
            var request = new ParticipantsMethods.AddSelf(); ;


            this.SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Invites the local participant to a conference call. This is used when two calls are bridged together using a dialup approach, rather than transfer.
        /// For example, a user may make 2 calls to conference 1 and conference 2, and join the two together into a conference using CreateConferenceFromCalls. Upon entering a DVCallState state of DVCallState_CONF, the local endpoint could then invoke this method using Participants.AddSelfDialOut to join itself to conference 1. It would still remain in conference 2, but with the coaching function enabled.
        /// </summary>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void AddSelfDialOut(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new ParticipantsMethods.AddSelfDialOut(); ;


            this.SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Adds the active participant of the specified call as a participant in this conference, then ends the other call.
        /// Note that the call must be an active conference call (DVCallState state equal to DVCallState_CONF or DVCallState_HELD) in order to call this method.
        /// </summary>
        /// <param name="call">The call from which to get the participant.</param>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void AddByTransfer(Call call, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new ParticipantsMethods.AddByTransfer(); ;

            // A null call leaves call_CallID unset and the request is still sent.
            if (call != null) 
            {
                request.call_CallID = call.CallID;
            }

            this.SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Dual bridging support to join one conference to another by having selected participants of this conference join a given
        /// conference call. The local participant(s) of this conference to be merged is determined by those participants created with AddSelf or AddSelfDialOut.
        /// For example, when for a remote endpoint creates 2 calls to conferences 1 and 2, and joins them using the Conferences.CreateConferenceFromCalls method.
        /// While the calls are being merged, both conferences 1 and 2 are in the process of merging into one single conference. Assume the remote endpoint
        /// invokes AddSelfDialOut to join itself to conference 1. Because of the AddSelfDialOut, upon entering the DVCallState state of DVCallState_CONF,
        /// the remote endpoint can then join local endpoint in conference 1 to conference 2 by calling AddByDualTransfer with the corresponding call object.
        /// The local participant of conference 1 will hear and see the participants of conference 2 after the call to AddByDualTransfer. At the same time,
        /// the remote endpoint still remains in conference 1.
        /// </summary>
        /// <param name="call">The call to which the local participant of this conference should be joined.</param>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void AddByDualTransfer(Call call, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new ParticipantsMethods.AddByDualTransfer(); ;

            // A null call leaves call_CallID unset and the request is still sent.
            if (call != null) 
            {
                request.call_CallID = call.CallID;
            }

            this.SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Adds a danger-room style participant to the conference.
        /// </summary>
        /// <param name="uri">The URI to add.</param>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void AddParticipant(String uri, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new ParticipantsMethods.AddParticipant(); ;

            request.uri = uri;

            this.SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Adds a participant to the conference who will not receive audio or video.
        /// </summary>
        /// <param name="uri">The URI to add.</param>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void AddNonAVParticipant(String uri, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new ParticipantsMethods.AddNonAVParticipant(); ;

            request.uri = uri;

            this.SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Adds a participant to the conference who will dial in to the conference.
        /// </summary>
        /// <param name="uri">The URI to add.</param>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void AddDialInParticipant(String uri, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new ParticipantsMethods.AddDialInParticipant(); ;

            request.uri = uri;

            this.SendRequest(request, onSuccess, onError);
        }

        //     EVENTS.

        /// <summary>
        /// OnParticipantCreated event handler.
        /// </summary>
        /// <param name="conference">The Conference object containing the participant.</param>
        /// <param name="participant">The Participant object created.</param>
        /// <param name="state">State in which to set the Participant.</param>
        /// <param name="reasonCode">Reason code for the state transition.</param>
        public delegate void OnParticipantCreatedHandler(Conference conference, Participant participant, DVParticipantState state, DVParticipantReasonCode reasonCode);
        event OnParticipantCreatedHandler _onParticipantCreated;
        /// <summary>
        /// Event raised when a participant has been added to this conference.
        /// </summary>
        /// <param name="conference">The Conference object containing the participant.</param>
        /// <param name="participant">The Participant object created.</param>
        /// <param name="state">State in which to set the Participant.</param>
        /// <param name="reasonCode">Reason code for the state transition.</param>
        public event OnParticipantCreatedHandler OnParticipantCreated 
        {
            add 
            {
                this._onParticipantCreated += value;
            }
            remove 
            {
                this._onParticipantCreated -= value;
            }
        }

        [RmepNotificationHandler(notificationType = typeof(ParticipantsEvents.OnParticipantCreated))]
        internal bool OnParticipantCreatedInternalHandler(Object notification)
        {
            var payload = (ParticipantsEvents.OnParticipantCreated)notification;
            // Every conference's Participants receives this notification and takes only its own.
            if (this.Owner.ID != payload.conference_ID) return false;

            // The owning Conference is passed to subscribers as the event's first argument.
            var conference = this.Owner;

            // Fields are copied from the payload before OnCreated so the URI key is set when the
            // participant is registered.
            var participant = new Participant(this);
            participant.URI = payload.participant.URI;
            participant.DisplayName = payload.participant.DisplayName;
            participant.IsSelf = payload.participant.IsSelf;
            participant.State = payload.participant.State;
            participant.MediaState = payload.participant.MediaState;
            participant.MediaMode = payload.participant.MediaMode;
            participant.ReasonCode = payload.participant.ReasonCode;
            participant.SIPResultCode = payload.participant.SIPResultCode;
            participant.AllowedActions = payload.participant.AllowedActions;
            participant.AudioMediaSourceID = payload.participant.AudioMediaSourceID;
            participant.VideoMediaSourceID = payload.participant.VideoMediaSourceID;

            // Registered before AddItem; a duplicate URI makes AddItem throw after the static
            // registry entry was already overwritten, and no event is raised.
            participant.OnCreated();
            this.AddItem(participant);

            // The notification's top-level state and reasonCode overwrite the values copied from
            // the participant payload, so they take precedence.
            participant.State = payload.state;
            participant.ReasonCode = payload.reasonCode;

            // Raised after the participant is stored, so handlers can find it through
            // AsReadOnlyMap.
            if (this._onParticipantCreated != null)
            {
                this._onParticipantCreated(conference, participant, payload.state, payload.reasonCode);
            }
            return true;
        }
        /// <summary>
        /// OnParticipantRemoved event handler.
        /// </summary>
        /// <param name="conference">The Conference object containing the participant.</param>
        /// <param name="participant">The Participant object removed.</param>
        public delegate void OnParticipantRemovedHandler(Conference conference, Participant participant);
        event OnParticipantRemovedHandler _onParticipantRemoved;
        /// <summary>
        /// Event raised when a participant has been removed from this conference.
        /// </summary>
        /// <param name="conference">The Conference object containing the participant.</param>
        /// <param name="participant">The Participant object removed.</param>
        public event OnParticipantRemovedHandler OnParticipantRemoved 
        {
            add 
            {
                this._onParticipantRemoved += value;
            }
            remove 
            {
                this._onParticipantRemoved -= value;
            }
        }

        [RmepNotificationHandler(notificationType = typeof(ParticipantsEvents.OnParticipantRemoved))]
        internal bool OnParticipantRemovedInternalHandler(Object notification)
        {
            var payload = (ParticipantsEvents.OnParticipantRemoved)notification;
            if (this.Owner.ID != payload.conference_ID) return false;

            var conference = this.Owner;

            var URI = payload.participant_URI;
            // An unknown URI gives null, and subscribers still receive the event with a null
            // participant.
            var participant = this.FindAndDeleteItem(URI);

            if (participant != null)
            {
                // Registry cleanup runs before subscribers are notified.
                participant.OnRemoved();
            }

            if (this._onParticipantRemoved != null)
            {
                this._onParticipantRemoved(conference, participant);
            }

            return true;
        }
    }
}
