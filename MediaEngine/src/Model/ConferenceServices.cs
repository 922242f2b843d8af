using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    /// <summary>
    /// Collection of conferenceServices
    /// </summary>
    public class ConferenceServices : RmepObject
    {
        public delegate void AddSuccessHandler(RmepObject sender, ConferenceService result);
        public delegate void OnConferenceServiceCreatedHandler(ConferenceService conferenceService);
        public delegate void OnConferenceServiceRemovedHandler(ConferenceService conferenceService);

        /// <summary>
        /// Constructor
        /// </summary>
        public ConferenceServices(Endpoint owner)
        {
            // The collection is keyed by service URI, matching the class registry.
            Owner = owner;
            _conferenceServices = new Dictionary<string, ConferenceService>();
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
        public ReadOnlyDictionary<string, ConferenceService> AsReadOnlyMap()
        {
            // Live view of the dictionary; callers see later changes.
            return new ReadOnlyDictionary<string, ConferenceService>(_conferenceServices);
        }


        /// <summary>
        /// Adds an item to the collection, using the URI as a key
        /// </summary>
        internal void AddItem(ConferenceService item)
        {
            var key = item.URI;
            // Throws on a duplicate URI, while the class registry overwrites silently.
            _conferenceServices.Add(key, item);
        }


        /// <summary>
        /// Finds an item in the collection, using the URI as a key
        /// </summary>
        internal ConferenceService FindItem(string key)
        {
            // Throws KeyNotFoundException for an unknown URI.
            return _conferenceServices[key];
        }


        /// <summary>
        /// Finds and removes an item from the collection, using the URI as a key
        /// </summary>
        internal ConferenceService FindAndDeleteItem(string key)
        {
            ConferenceService item;
            if (!_conferenceServices.TryGetValue(key, out item))
                return null;
            _conferenceServices.Remove(key);
            return item;
        }

        /// <summary>
        /// Deletes all items from the collection on disconnection
        /// </summary>
        [RmepOnDisconnectedHandler]
        internal void CleanupConferenceServicesOnDisconnected()
        {
            // Services are unregistered one by one, then the map is cleared outside the loop.
            foreach (var item in _conferenceServices.Values)
            {
                item.OnRemoved();
            }
            _conferenceServices.Clear();
        }

        private Dictionary<string, ConferenceService> _conferenceServices;
        #endregion


        #region Read-Write Properties
        private Boolean _enabled;

        /// <summary>
        /// Enables additional conference uris that are NOT in config file.
        /// </summary>
        public bool Enabled
        {
            // Returns the last value set locally, whether or not the engine accepted it.
            get { return _enabled; }
            internal set { _enabled = value; }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Adds new runtime conference bridges
        /// </summary>
        public void Add(string uri, DVConferenceServiceType srvType, AddSuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            MediaEngine.Model.ConferenceServicesMethods.Add request = default(MediaEngine.Model.ConferenceServicesMethods.Add);
            request.uri = uri;
            request.srvType = srvType;
            // The reply URI is looked up in the ConferenceService registry, so onSuccess gets null
            // if the service-created notification has not been processed yet.
            SendRequestGetResultInternal(request, (sender, reply) =>
                                                         {
                                                             var serviceUri = ((MediaEngine.Model.ConferenceServicesMethods.AddReply)reply).URI;
                                                             var result = MediaEngine.Model.ConferenceService.FindInClassRegistry(serviceUri);
                                                             if (onSuccess != null)
                                                                 onSuccess(this, result);
                                                         }, onError);
        }

        /// <summary>
        /// Removes runtime conference resource
        /// </summary>
        public void RemoveService(string uri, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            MediaEngine.Model.ConferenceServicesMethods.RemoveService request = default(MediaEngine.Model.ConferenceServicesMethods.RemoveService);
            request.uri = uri;
            SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Turns on and off bridge usage
        /// </summary>
        public void SetEnabled(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // The local value is changed before the request is sent and stays changed if the
            // request fails.
            this.Enabled = value;
            // Built with new instead of default, as with other write-property setters.
            MediaEngine.Model.ConferenceServicesMethods.SetEnabled request = new MediaEngine.Model.ConferenceServicesMethods.SetEnabled();
            request.Enabled = this.Enabled;
            SendRequest(request, onSuccess, onError);
        }

        #endregion

        #region Events

        private event OnConferenceServiceCreatedHandler _onConferenceServiceCreated;
        /// <summary>
        /// Event for onConferenceServiceCreated
        /// </summary>
        public event OnConferenceServiceCreatedHandler OnConferenceServiceCreated
        {
            add { _onConferenceServiceCreated += value; }
            remove { _onConferenceServiceCreated -= value; }
        }

        /// <summary>
        /// Notification handler for onConferenceServiceCreated
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(MediaEngine.Model.ConferenceServicesEvents.OnConferenceServiceCreated))]
        internal bool OnConferenceServiceCreatedInternalHandler(Object notification)
        {
            var evnt = (MediaEngine.Model.ConferenceServicesEvents.OnConferenceServiceCreated)notification;
            // Create the item
            var item = new ConferenceService(this);
            // URI is set before registration because both the class registry and the collection
            // are keyed on it.
            item.URI = evnt.conferenceService.URI;
            item.Type = evnt.conferenceService.Type;
            // Register the item
            item.OnCreated();
            AddItem(item);
            // Trigger event notification
            if (_onConferenceServiceCreated != null)
                _onConferenceServiceCreated(item);
        
            return true;		// handled

        }

        private event OnConferenceServiceRemovedHandler _onConferenceServiceRemoved;
        /// <summary>
        /// Event for onConferenceServiceRemoved
        /// </summary>
        public event OnConferenceServiceRemovedHandler OnConferenceServiceRemoved
        {
            add { _onConferenceServiceRemoved += value; }
            remove { _onConferenceServiceRemoved -= value; }
        }

        /// <summary>
        /// Notification handler for onConferenceServiceRemoved
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(MediaEngine.Model.ConferenceServicesEvents.OnConferenceServiceRemoved))]
        internal bool OnConferenceServiceRemovedInternalHandler(Object notification)
        {
            var evnt = (MediaEngine.Model.ConferenceServicesEvents.OnConferenceServiceRemoved)notification;
            // Remove the conferenceService
            var uri = evnt.conferenceService_URI;
            // Null for an unknown URI; listeners are still notified, with null.
            var item = FindAndDeleteItem(uri);
            if (item != null)
                item.OnRemoved();
            // Trigger notification
            if (_onConferenceServiceRemoved != null)
                _onConferenceServiceRemoved(item);
        
            return true;		// handled
        }

        #endregion
    }
}
