/*
 * Keeps the endpoint's conferences in a dictionary keyed by conference ID, filled and emptied only
 * by notification handlers and the disconnect cleanup. A created notification builds a Conference,
 * copies its state from the payload, and registers it twice: first in Conference's static class
 * registry through OnCreated, then in this collection. Only after that is the created event
 * raised. A removed notification takes the entry out and calls its OnRemoved. The request methods
 * get back only an ID and resolve it through Conference.FindInClassRegistry, so their success
 * handlers receive null when no conference with that ID is registered at the time the reply
 * arrives.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    /// <summary>
    /// Collection of conferences
    /// </summary>
    public class Conferences : RmepObject
    {
        public delegate void GetConferenceByURISuccessHandler(RmepObject sender, Conference result);
        public delegate void CreateNewConferenceSuccessHandler(RmepObject sender, Conference result);
        public delegate void JoinSuccessHandler(RmepObject sender, Conference result);
        public delegate void OnConferenceCreatedHandler(Conference conference);
        public delegate void OnConferenceRemovedHandler(Conference conference);

        /// <summary>
        /// Constructor
        /// </summary>
        public Conferences(Endpoint owner)
        {
            Owner = owner;
            _conferences = new Dictionary<string, Conference>();
        }


        /// <summary>
        /// Called when intercomputer object is created
        /// </summary>
        internal void OnCreated()
        {
        }


        /// <summary>
        /// Called when intercomputer object is removed
        /// </summary>
        internal void OnRemoved()
        {
            // Only this collection leaves the global registries here; the conferences it holds are
            // dropped separately by CleanupConferencesOnDisconnected or by removal notifications.
            RemoveFromGlobalRegistries();
        }


        #region Read Properties
        /// <summary>
        /// Links back to the endpoint
        /// </summary>
        public Endpoint Owner { get; internal set; }
        #endregion


        #region Indexer
        /// <summary>
        /// Returns a wrapper around the internal dictionary
        /// </summary>
        public ReadOnlyDictionary<string, Conference> AsReadOnlyMap()
        {
            return new ReadOnlyDictionary<string, Conference>(_conferences);
        }


        /// <summary>
        /// Adds an item to the collection, using the ID as a key
        /// </summary>
        internal void AddItem(Conference item)
        {
            var key = item.ID;
            // Dictionary.Add throws ArgumentException if a conference with the same ID is already
            // present, and ArgumentNullException for a null ID, so each ID can be added once until
            // it is removed.
            _conferences.Add(key, item);
        }


        /// <summary>
        /// Finds an item in the collection, using the ID as a key
        /// </summary>
        internal Conference FindItem(string key)
        {
            // The indexer throws KeyNotFoundException for an unknown ID, unlike FindAndDeleteItem,
            // which returns null.
            return _conferences[key];
        }


        /// <summary>
        /// Finds and removes an item from the collection, using the ID as a key
        /// </summary>
        internal Conference FindAndDeleteItem(string key)
        {
            Conference item;
            // TryGetValue lets an unknown or already removed ID return null instead of throwing,
            // so a repeated removal notification is harmless here.
            if (!_conferences.TryGetValue(key, out item))
                return null;
            _conferences.Remove(key);
            return item;
        }

        /// <summary>
        /// Deletes all items from the collection on disconnection
        /// </summary>
        [RmepOnDisconnectedHandler]
        internal void CleanupConferencesOnDisconnected()
        {
            // Each conference's OnRemoved drops its static registry entry, its global registry
            // entries and its participants.
            foreach (var item in _conferences.Values)
            {
                item.OnRemoved();
            }
            // Clear runs after the loop because removing entries inside the foreach would
            // invalidate the enumerator over Values.
            _conferences.Clear();
        }

        /// <summary>
        /// Keyed by Conference.ID, the same key the static class registry in Conference uses, so
        /// both maps describe the same set of live conferences.
        /// </summary>
        private Dictionary<string, Conference> _conferences;
        #endregion


        #region Methods

        /// <summary>
        /// Finds the conference based on the URI for the conference
        /// </summary>
        public void GetConferenceByURI(string uri, GetConferenceByURISuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            MediaEngine.Model.ConferencesMethods.GetConferenceByURI request = default(MediaEngine.Model.ConferencesMethods.GetConferenceByURI);
            request.uri = uri;
            SendRequestGetResultInternal(request, (sender, reply) =>
                                                         {
                                                             // The reply carries only the conference ID; the
                                                             // object itself must already exist from an earlier
                                                             // created notification.
                                                             var id = ((MediaEngine.Model.ConferencesMethods.GetConferenceByURIReply)reply).ID;
                                                             // FindInClassRegistry returns null rather than
                                                             // throwing when the ID is not registered, so
                                                             // onSuccess can be called with null.
                                                             var result = MediaEngine.Model.Conference.FindInClassRegistry(id);
                                                             if (onSuccess != null)
                                                                 onSuccess(this, result);
                                                         }, onError);
        }

        /// <summary>
        /// Creates new outgoing conference
        /// </summary>
        public void CreateNewConference(ConferenceService confSvc, CreateNewConferenceSuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            MediaEngine.Model.ConferencesMethods.CreateNewConference request = default(MediaEngine.Model.ConferencesMethods.CreateNewConference);
            // With no service given, confSvc_URI keeps the default value from default(...) above.
            if (confSvc != null)
                request.confSvc_URI = confSvc.URI;
            SendRequestGetResultInternal(request, (sender, reply) =>
                                                         {
                                                             var id = ((MediaEngine.Model.ConferencesMethods.CreateNewConferenceReply)reply).ID;
                                                             // Resolved the same way as in GetConferenceByURI, so
                                                             // the result may be null if the conference is not
                                                             // yet registered.
                                                             var result = MediaEngine.Model.Conference.FindInClassRegistry(id);
                                                             if (onSuccess != null)
                                                                 onSuccess(this, result);
                                                         }, onError);
        }

        /// <summary>
        /// In conjunction with another call, joins a conversation
        /// </summary>
        public void Join(string confUri, string conversationId, JoinSuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            MediaEngine.Model.ConferencesMethods.Join request = default(MediaEngine.Model.ConferencesMethods.Join);
            request.confUri = confUri;
            request.conversationId = conversationId;
            SendRequestGetResultInternal(request, (sender, reply) =>
                                                         {
                                                             // Join also yields only an ID; the Conference is
                                                             // looked up the same way as in the other methods.
                                                             var id = ((MediaEngine.Model.ConferencesMethods.JoinReply)reply).ID;
                                                             var result = MediaEngine.Model.Conference.FindInClassRegistry(id);
                                                             if (onSuccess != null)
                                                                 onSuccess(this, result);
                                                         }, onError);
        }

        /// <summary>
        /// Removes finished conferences from conferences list
        /// </summary>
        public void RemoveFinishedConferences(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            MediaEngine.Model.ConferencesMethods.RemoveFinishedConferences request = default(MediaEngine.Model.ConferencesMethods.RemoveFinishedConferences);
            SendRequest(request, onSuccess, onError);
        }

        #endregion

        #region Events

        private event OnConferenceCreatedHandler _onConferenceCreated;
        /// <summary>
        /// Event for onConferenceCreated
        /// </summary>
        public event OnConferenceCreatedHandler OnConferenceCreated
        {
            // The public event wraps a private delegate field so the handler below can test for
            // subscribers and invoke it directly.
            add { _onConferenceCreated += value; }
            remove { _onConferenceCreated -= value; }
        }

        /// <summary>
        /// Notification handler for onConferenceCreated
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(MediaEngine.Model.ConferencesEvents.OnConferenceCreated))]
        internal bool OnConferenceCreatedInternalHandler(Object notification)
        {
            var evnt = (MediaEngine.Model.ConferencesEvents.OnConferenceCreated)notification;
            // Create the item
            var item = new Conference(this);
            // ID must be set before OnCreated, because the class registry entry is keyed by it and
            // OnRemoved later removes that same key.
            item.ID = evnt.conference.ID;
            item.URI = evnt.conference.URI;
            item.ConversationID = evnt.conference.ConversationID;
            item.InvitationFromURI = evnt.conference.InvitationFromURI;
            item.InvitationFromDisplayName = evnt.conference.InvitationFromDisplayName;
            item.SIPResultCode = evnt.conference.SIPResultCode;
            item.ConnectionState = evnt.conference.ConnectionState;
            item.ConnectionReasonCode = evnt.conference.ConnectionReasonCode;
            item.ParticipantsMediaState = evnt.conference.ParticipantsMediaState;
            item.CanModifyConferenceLock = evnt.conference.CanModifyConferenceLock;
            item.IsLocked = evnt.conference.IsLocked;
            item.LockReasonCode = evnt.conference.LockReasonCode;
            // Register the item
            item.OnCreated();
            // OnCreated comes first, so the static registry already holds the object even if Add
            // here throws for a duplicate ID.
            AddItem(item);
            // Trigger event notification
            if (_onConferenceCreated != null)
                _onConferenceCreated(item);
        
            // Every created notification is claimed; unlike Conference's handlers there is no ID
            // check, because this handler builds the conference rather than updating one.
            return true;		// handled

        }

        private event OnConferenceRemovedHandler _onConferenceRemoved;
        /// <summary>
        /// Event for onConferenceRemoved
        /// </summary>
        public event OnConferenceRemovedHandler OnConferenceRemoved
        {
            add { _onConferenceRemoved += value; }
            remove { _onConferenceRemoved -= value; }
        }

        /// <summary>
        /// Notification handler for onConferenceRemoved
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(MediaEngine.Model.ConferencesEvents.OnConferenceRemoved))]
        internal bool OnConferenceRemovedInternalHandler(Object notification)
        {
            var evnt = (MediaEngine.Model.ConferencesEvents.OnConferenceRemoved)notification;
            // Remove the conference
            var id = evnt.conference_ID;
            // For an ID that is not in the collection, item is null and OnRemoved is skipped.
            var item = FindAndDeleteItem(id);
            if (item != null)
                item.OnRemoved();
            // Trigger notification
            if (_onConferenceRemoved != null)
                _onConferenceRemoved(item);
        
            // The removed event is still raised when item is null, so subscribers must accept a
            // null conference.
            return true;		// handled
        }

        #endregion
    }
}
