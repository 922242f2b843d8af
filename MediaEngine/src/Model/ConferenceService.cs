using System;
using System.Collections.Generic;
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    /// <summary>
    /// Placeholder for bridges that were configured in the endpoint config
    /// </summary>
    public class ConferenceService : RmepObject
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ConferenceService(ConferenceServices owner)
        {
            // Owner is the only thing set here; URI and Type are filled in by the
            // created-notification handler before OnCreated registers the service.
            Owner = owner;
        }


        /// <summary>
        /// Called when intercomputer object is created
        /// </summary>
        internal void OnCreated()
        {
            // Registration is keyed on URI, so URI must be set before this call.
            AddToClassRegistry();
        }


        /// <summary>
        /// Called when intercomputer object is removed
        /// </summary>
        internal void OnRemoved()
        {
            // Removal is by URI, so URI must stay unchanged while registered.
            RemoveFromClassRegistry();
            RemoveFromGlobalRegistries();
        }

        #region Class Registry

        // map of conference services indexed by URI
        static private Dictionary<string, ConferenceService> _registry = new Dictionary<string, ConferenceService>(); 

        /// <summary>
        /// Class registry - add object to registry for future lookup
        /// </summary>
        private void AddToClassRegistry()
        {
            // Keyed by URI rather than an ID; a second service with the same URI replaces the
            // first in this registry.
            var key = URI;
            _registry[key] = this;
        }

        /// <summary>
        /// Removes item from the class registry map
        /// </summary>
        private void RemoveFromClassRegistry()
        {
            var key = URI;
            _registry.Remove(key);
        }

        /// <summary>
        /// Searches class registry for object 
        /// </summary>
        static internal ConferenceService FindInClassRegistry(string key)
        {
            // Unknown URIs return null, so the Add reply callback can pass null to onSuccess.
            if (!_registry.ContainsKey(key))
                return null;
            return _registry[key];
        }
        #endregion


        #region Read Properties
        /// <summary>
        /// Links back to the conferenceServices
        /// </summary>
        public ConferenceServices Owner { get; internal set; }

        /// <summary>
        /// URI for conferenceService
        /// </summary>
        public string URI { get; internal set; }

        /// <summary>
        /// Transcoding or relay service
        /// </summary>
        public DVConferenceServiceType Type { get; internal set; }
        #endregion
    }
}
