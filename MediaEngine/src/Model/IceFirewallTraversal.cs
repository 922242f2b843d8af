/*
 * Keeps a local map of the media relays the engine reports, and sends add and remove requests.
 * AddMediaRelay and RemoveAllMediaRelays only send requests. The created and removed handlers
 * update the map before raising their public events, so subscribers already see the new contents.
 * On disconnect the map is emptied without raising any removed events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    /// <summary>
    /// The media relays (TURN servers) the engine uses for ICE, keyed by the relay info's ID. The
    /// map follows the engine's created and removed notifications, not the replies.
    /// </summary>
    public class IceFirewallTraversal : RmepObject
    {
        /// <summary>
        /// Keyed by MediaRelayInfoAttributes.ID; only the two notification handlers and the
        /// disconnect handler change it.
        /// </summary>
        private Dictionary<string, MediaRelayInfoAttributes> _mediaRelays = new Dictionary<string, MediaRelayInfoAttributes>();

        public IceFirewallTraversal(Endpoint owner)
        {
            Owner = owner;
        }

        internal void OnCreated()
        {
        }

        internal void OnRemoved()
        {
            RemoveFromGlobalRegistries();
        }

        public Endpoint Owner { get; internal set; }

        public ReadOnlyDictionary<string, MediaRelayInfoAttributes> AsReadOnlyMap()
        {
            // ReadOnlyDictionary wraps the map rather than copying it, so the returned view
            // reflects later additions and removals, while callers cannot change the map through
            // it.
            return new ReadOnlyDictionary<string, MediaRelayInfoAttributes>(_mediaRelays);
        }

        [RmepOnDisconnectedHandler]
        internal void CleanupMediaRelaysOnDisconnected()
        {
            // Entries from an earlier connection do not carry over into the next one, and no
            // OnMediaRelayInfoRemoved is raised for the cleared entries.
            _mediaRelays.Clear();
        }

        /// <summary>
        /// A null argument leaves that setting out of the request.
        /// </summary>
        public void AddMediaRelay(DVMediaRelayType? mediaRelayType, string domain, string hostName, int? UDPPort = null, int? TCPPort = null,
            bool? publicLocation = null, string realm = null, string username = null, string password = null, int? duration = null,
            string IPAddressesStringValue = null, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // The arguments go into the payload as given; mediaRelayType, domain and hostName have
            // no defaults, so every caller must pass them, even as null.
            SendRequest(new IceFirewallTraversalMethods.AddMediaRelay
            {
                mediaRelayType = mediaRelayType, domain = domain, hostName = hostName, UDPPort = UDPPort, TCPPort = TCPPort,
                publicLocation = publicLocation, realm = realm, username = username, password = password, duration = duration,
                IPAddressesStringValue = IPAddressesStringValue
            }, onSuccess, onError);
        }

        public void RemoveAllMediaRelays(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // The map is left untouched here; it empties as the removed notifications for each
            // relay arrive.
            SendRequest(new IceFirewallTraversalMethods.RemoveAllMediaRelays(), onSuccess, onError);
        }

        public delegate void OnMediaRelayInfoCreatedHandler(MediaRelayInfoAttributes mediaRelayInfo);
        private event OnMediaRelayInfoCreatedHandler _onMediaRelayInfoCreated;
        public event OnMediaRelayInfoCreatedHandler OnMediaRelayInfoCreated
        {
            add { _onMediaRelayInfoCreated += value; }
            remove { _onMediaRelayInfoCreated -= value; }
        }

        /// <summary>
        /// A relay info reported again under a known ID replaces the earlier one.
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(IceFirewallTraversalEvents.OnMediaRelayInfoCreated))]
        internal bool OnMediaRelayInfoCreatedInternalHandler(Object notification)
        {
            var relay = ((IceFirewallTraversalEvents.OnMediaRelayInfoCreated)notification).mediaRelayInfo;
            // OnMediaRelayInfoCreated is raised again for a repeated ID, so subscribers may see
            // the same ID more than once.
            _mediaRelays[relay.ID] = relay;
            if (_onMediaRelayInfoCreated != null) _onMediaRelayInfoCreated(relay);
            return true;
        }

        public delegate void OnMediaRelayInfoRemovedHandler(MediaRelayInfoAttributes mediaRelayInfo);
        private event OnMediaRelayInfoRemovedHandler _onMediaRelayInfoRemoved;
        public event OnMediaRelayInfoRemovedHandler OnMediaRelayInfoRemoved
        {
            add { _onMediaRelayInfoRemoved += value; }
            remove { _onMediaRelayInfoRemoved -= value; }
        }

        /// <summary>
        /// An unknown ID still raises the event, with a null relay info.
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(IceFirewallTraversalEvents.OnMediaRelayInfoRemoved))]
        internal bool OnMediaRelayInfoRemovedInternalHandler(Object notification)
        {
            var id = ((IceFirewallTraversalEvents.OnMediaRelayInfoRemoved)notification).mediaRelayInfo_ID;
            MediaRelayInfoAttributes relay;
            // Looking up before removing keeps the removed attributes available to hand to
            // subscribers after the entry has left the map.
            if (_mediaRelays.TryGetValue(id, out relay))
                _mediaRelays.Remove(id);
            if (_onMediaRelayInfoRemoved != null) _onMediaRelayInfoRemoved(relay);
            return true;
        }
    }
}
