using System.Collections.Generic;
using System.Collections.ObjectModel;
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
	/// <summary>
	/// Container class that holds the MediaCall objects of an Endpoint.
	/// There is no corresponding RMEP dictionary to this container class.
	/// Events on this class notify the client application when a MediaCall is created or removed.
	/// </summary>
	public class MediaCalls : RmepObject
	{
		/// <summary>
		/// Keyed by CallID, so at most one MediaCall per call identifier is held here.
		/// </summary>
		private Dictionary<string, MediaCall> _mediaCalls;

		public MediaCalls(Endpoint owner)
		{
			Owner = owner;
			_mediaCalls = new Dictionary<string, MediaCall>();
		}
		
		internal void OnCreated()
		{
		}

		internal void OnRemoved()
		{
			RemoveFromGlobalRegistries();
		}

		// Instance members
		
		/// <summary>
		/// Accesses Owner of Media Calls
		/// </summary>
		public Endpoint Owner { get; internal set; }
		
		#region container object methods

	    /// <summary>
	    /// Returns a readonly version of the MediaCall container
	    /// The resulting ReadOnlyDictionary container will mimic the underlying container if the MediaCalls container instance changes.
	    /// There is no corresponding RMEP dictionary to this accessor method.
	    /// </summary>
		public ReadOnlyDictionary<string /*CallID*/, MediaCall> AsReadOnlyMap()
	    {
	        // The wrapper reads through to the same dictionary, so later adds and removes show up
	        // in it.
	        return new ReadOnlyDictionary<string, MediaCall>(_mediaCalls);
	    }

		internal void AddItem(MediaCall item)
		{
			var key = item.CallID;
			// Dictionary.Add throws ArgumentException if a call with the same CallID is already
			// held.
			_mediaCalls.Add(key, item);
		}

		internal MediaCall FindItem(string key)
		{
			// Throws KeyNotFoundException when the key is absent, unlike FindAndDeleteItem, which
			// returns null.
			return _mediaCalls[key];
		}

		internal MediaCall FindAndDeleteItem(string key)
		{
			MediaCall item;
			// An unknown key is not an error here; the caller receives null and must handle it.
			if (!_mediaCalls.TryGetValue(key, out item))
				return null;
			_mediaCalls.Remove(key);
			return item;
		}
		
		#endregion

        #region    

        /// <summary>
        /// Called by the library when the connection is lost; removes all MediaCall objects.
        /// The client must not invoke it.
        /// </summary>
        [RmepOnDisconnectedHandler]
        internal void CleanupMediaCallsOnDisconnected()
		{
		    // Each call gets OnRemoved before the container is emptied, so calls leave the global
		    // registries as well as this map.
		    foreach (var mediaCall in _mediaCalls.Values)
		    {
                mediaCall.OnRemoved();
            }
            // Clear runs after the loop; clearing inside it would change the collection during
            // enumeration and throw.
            _mediaCalls.Clear();
		}

		#endregion

		#region --- methods ---

		public delegate void CreateNewCallSuccessHandler(RmepObject sender, MediaCall result);

		/// <summary>
		/// Requests the creation of a new MediaCall.
		/// On success the created MediaCall is passed to the onSuccess handler.
		/// </summary>
		/// <param name="callID"> Unique identifier of the new call.</param>
		/// <param name="localURL"> The local SIP address-of-record.</param>
		/// <param name="remoteURL"> The remote SIP address, same format as localURL.</param>
		public void CreateNewCall(string callID, string localURL, string remoteURL, CreateNewCallSuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			var request = new MediaCallsMethods.CreateNewCall
			{
				callID = callID,
				localURL = localURL,
				remoteURL = remoteURL,
			};
			SendRequestGetResultInternal(request, (sender, reply) =>
			{
				// The reply carries only a CallID, and the object is looked up in MediaCall's
				// class registry. If the OnCallCreated notification has not yet registered it,
				// result may be null.
				var result = MediaCall.FindInClassRegistry(((MediaCallsMethods.CreateNewCallReply)reply).CallID);
				if (onSuccess != null)
				{
					onSuccess(this, result);
				}
			}, onError);
		}

		#endregion // --- methods ---

		#region --- events ---

		public delegate void OnCallCreatedHandler(MediaCall call);
		public delegate void OnCallRemovedHandler(MediaCall call);

		private event OnCallCreatedHandler _onCallCreated;
		/// <summary>
		/// Fired when a new MediaCall is created
		/// </summary>
		public event OnCallCreatedHandler OnCallCreated
		{
			add
			{
				_onCallCreated += value;
			}
			remove
			{
				_onCallCreated -= value;
			}
		}

		[RmepNotificationHandler(notificationType = typeof(MediaCallsEvents.OnCallCreated))]
		internal bool OnCallCreatedInternalHandler(object notification)
		{
			var notif = (MediaCallsEvents.OnCallCreated)notification;
			// Every field is copied from the notification before OnCreated and AddItem, so
			// registries and handlers see a fully populated call.
			var item = new MediaCall(this);
			item.CallID = notif.call.CallID;
			item.OfferAnswerState = notif.call.OfferAnswerState;
			item.CurrentOffer = notif.call.CurrentOffer;
			item.CurrentAnswer = notif.call.CurrentAnswer;
			item.HasVideo = notif.call.HasVideo;
			item.AudioMode = notif.call.AudioMode;
			item.VideoMode = notif.call.VideoMode;
			item.QoeXmlAudioMediaLine = notif.call.QoeXmlAudioMediaLine;
			item.QoeXmlVideoMediaLine = notif.call.QoeXmlVideoMediaLine;
			item.AllowAudio = notif.call.AllowAudio;
			item.AllowVideo = notif.call.AllowVideo;
			item.UseDynamicBandwidth = notif.call.UseDynamicBandwidth;
			item.AllowedAudioMode = notif.call.AllowedAudioMode;
			item.AllowedVideoMode = notif.call.AllowedVideoMode;
			item.PreferredReceiveBitrate = notif.call.PreferredReceiveBitrate;
			item.MinimumTransmitBitrate = notif.call.MinimumTransmitBitrate;
			item.MuteAudioCapture = notif.call.MuteAudioCapture;
			item.MuteAudioPlayback = notif.call.MuteAudioPlayback;
			item.MuteVideoCapture = notif.call.MuteVideoCapture;
			item.MaximumAudioTransmitBitrate = notif.call.MaximumAudioTransmitBitrate;
			item.MaximumVideoTransmitBitrate = notif.call.MaximumVideoTransmitBitrate;
			item.MaximumAudioReceiveBitrate = notif.call.MaximumAudioReceiveBitrate;
			item.MaximumVideoReceiveBitrate = notif.call.MaximumVideoReceiveBitrate;
			item.BandwidthManagementPolicy = notif.call.BandwidthManagementPolicy;
			item.NegotiatedTransmitBitrate = notif.call.NegotiatedTransmitBitrate;
			item.NegotiatedReceiveBitrate = notif.call.NegotiatedReceiveBitrate;
			item.LastError = notif.call.LastError;
			item.AudioBWAS = notif.call.AudioBWAS;
			item.VideoBWAS = notif.call.VideoBWAS;
			item.IsExternalCall = notif.call.IsExternalCall;
			item.VideoWindowHandle = notif.call.VideoWindowHandle;
			item.PreviewWindowHandle = notif.call.PreviewWindowHandle;
			// OnCreated runs before AddItem, so the call is in MediaCall's own registry before it
			// can be found here.
			item.OnCreated();
			// A repeated OnCallCreated for an existing CallID makes AddItem throw, and the event
			// below is not raised.
			AddItem(item);
			if (_onCallCreated != null)
			{
				_onCallCreated(item);
			}
			return true;
		}

		private event OnCallRemovedHandler _onCallRemoved;
		/// <summary>
		/// Fired when a MediaCall has been deleted
		/// </summary>
		public event OnCallRemovedHandler OnCallRemoved
		{
			add
			{
				_onCallRemoved += value;
			}
			remove
			{
				_onCallRemoved -= value;
			}
		}

		[RmepNotificationHandler(notificationType = typeof(MediaCallsEvents.OnCallRemoved))]
		internal bool OnCallRemovedInternalHandler(object notification)
		{
			var key = ((MediaCallsEvents.OnCallRemoved)notification).call_CallID;
			// An unknown CallID yields null here rather than an exception.
			var item = FindAndDeleteItem(key);
			if (item != null)
			{
				item.OnRemoved();
			}
			if (_onCallRemoved != null)
			{
				// The removed-event is raised even when no call matched, and handlers then receive
				// null.
				_onCallRemoved(item);
			}
			return true;
		}

		#endregion // --- events ---

    } // MediaCalls
} // MediaEngine.Model
