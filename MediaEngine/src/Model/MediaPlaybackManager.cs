/*
 * Keeps the client-side set of playback objects for one endpoint in step with the remote side.
 * Create and remove requests go out through the base class, but the local collection changes only
 * when the matching notification arrives. The created handler builds a MediaPlayback, registers
 * it, adds it here and raises the public event; the removed handler reverses those steps. The
 * create reply is turned into an object through MediaPlayback's static registry, so it depends on
 * the created notification being handled first. On disconnect every tracked playback is
 * unregistered and the collection is emptied.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;



namespace MediaEngine.Model
{
	public class MediaPlaybackManager: MediaEngine.RMEP.RmepObject
	{	
		/// <summary>
		/// Keyed by playback ID; holds only playbacks announced by created notifications.
		/// </summary>
		private Dictionary<string, MediaPlayback> _mediaPlaybacks;
		
		public MediaPlaybackManager(Endpoint owner) {
			this.Owner = owner;
			
			_mediaPlaybacks = new Dictionary<string, MediaPlayback>();
		}
		internal void OnCreated() {
		}
		internal void OnRemoved() {
			RemoveFromGlobalRegistries();
		}
		
		public Endpoint Owner { get; internal set; }
		/// <summary>
		/// Wraps the live dictionary rather than copying it, so later adds and removals show
		/// through the returned view.
		/// </summary>
		public ReadOnlyDictionary<string, MediaPlayback> AsReadOnlyMap() {
			return new ReadOnlyDictionary<string, MediaPlayback>(this._mediaPlaybacks);
		}
		internal void AddItem(MediaPlayback item) {
			var key = item.ID;
			// Dictionary.Add throws ArgumentException if this ID is already present.
			this._mediaPlaybacks.Add(key, item);
		}
		internal MediaPlayback FindItem(string key) {
			// The indexer throws KeyNotFoundException for an unknown ID rather than returning
			// null.
			return _mediaPlaybacks[key];
		}
		internal MediaPlayback FindAndDeleteItem(string key) {
			// Throws KeyNotFoundException for an absent ID before anything is removed.
			var item = _mediaPlaybacks[key];
			_mediaPlaybacks.Remove(key);
			return item;
		}
		[MediaEngine.RMEP.RmepOnDisconnectedHandler]
		internal void CleanupMediaPlaybacksOnDisconnected() {
			// OnRemoved changes only the class and global registries, not this dictionary, so the
			// dictionary is not modified during the loop; Clear runs afterwards.
			foreach (var item in _mediaPlaybacks.Values) {
				item.OnRemoved();
			}
			_mediaPlaybacks.Clear();
		}
		public delegate void CreateMediaPlaybackSuccessHandler(MediaEngine.RMEP.RmepObject sender, MediaPlayback result);
		public void CreateMediaPlayback(
			CreateMediaPlaybackSuccessHandler onSuccess=null,
			MediaEngine.RMEP.ErrorHandler onError=null) {
			var createMediaPlayback = new MediaEngine.Model.MediaPlaybackManagerMethods.CreateMediaPlayback();
			SendRequestGetResultInternal(createMediaPlayback,
				delegate(MediaEngine.RMEP.RmepObject sender, object reply) {
					MediaEngine.Model.MediaPlaybackManagerMethods.CreateMediaPlaybackReply retVal = (MediaEngine.Model.MediaPlaybackManagerMethods.CreateMediaPlaybackReply)reply;
					string key = retVal.ID;
					// If the created notification for this ID has not been handled yet, the lookup
					// returns null and onSuccess receives null.
					var createdItem = MediaPlayback.FindInClassRegistry(key);
					if (onSuccess != null) {
						onSuccess(this, createdItem);
					}
				}
				, onError
			);
		}
		public void RemoveMediaPlayback(MediaPlayback mediaPlayback,
			MediaEngine.RMEP.SuccessHandler onSuccess=null,
			MediaEngine.RMEP.ErrorHandler onError=null) {
			var removeMediaPlayback = new MediaEngine.Model.MediaPlaybackManagerMethods.RemoveMediaPlayback();
			// A null argument sends the request without an ID. Nothing is removed locally here;
			// that waits for the removed notification.
			if (mediaPlayback != null) {
				removeMediaPlayback.mediaPlayback_ID = mediaPlayback.ID;
			}
			SendRequest(removeMediaPlayback, onSuccess, onError);
		}

		public delegate void OnMediaPlaybackCreatedHandler(MediaPlayback mediaPlayback);
		private event OnMediaPlaybackCreatedHandler _onMediaPlaybackCreated;
		public event OnMediaPlaybackCreatedHandler OnMediaPlaybackCreated {
			add { _onMediaPlaybackCreated += value; }
			remove { _onMediaPlaybackCreated -= value; }
		}
		[MediaEngine.RMEP.RmepNotificationHandler(notificationType = typeof(MediaEngine.Model.MediaPlaybackManagerEvents.OnMediaPlaybackCreated))]
		internal bool OnMediaPlaybackCreatedInternalHandler(object notification) {
			var n = (MediaPlaybackManagerEvents.OnMediaPlaybackCreated)notification;
			var createdMediaPlayback = new MediaEngine.Model.MediaPlayback(this);
			createdMediaPlayback.ID = n.mediaPlayback.ID;
			createdMediaPlayback.Loop = n.mediaPlayback.Loop;
			// OnCreated must follow the ID assignment because it keys the registry by ID. It runs
			// before AddItem, so a duplicate ID overwrites the registry entry and then AddItem
			// throws.
			createdMediaPlayback.OnCreated();
			
			AddItem(createdMediaPlayback);
			
			if (_onMediaPlaybackCreated != null) {
				_onMediaPlaybackCreated(createdMediaPlayback);
			}
			return true;
		}

		public delegate void OnMediaPlaybackRemovedHandler(MediaPlayback mediaPlayback);
		private event OnMediaPlaybackRemovedHandler _onMediaPlaybackRemoved;
		public event OnMediaPlaybackRemovedHandler OnMediaPlaybackRemoved {
			add { _onMediaPlaybackRemoved += value; }
			remove { _onMediaPlaybackRemoved -= value; }
		}
		[MediaEngine.RMEP.RmepNotificationHandler(notificationType = typeof(MediaEngine.Model.MediaPlaybackManagerEvents.OnMediaPlaybackRemoved))]
		internal bool OnMediaPlaybackRemovedInternalHandler(object notification) {
			var n = (MediaPlaybackManagerEvents.OnMediaPlaybackRemoved)notification;
			string key = n.mediaPlayback_ID;
			// The object leaves this dictionary first, then the registries, and only then reaches
			// subscribers, who therefore get an object no longer in AsReadOnlyMap.
			var removedMediaPlayback = FindAndDeleteItem(key);
			if (removedMediaPlayback != null)
				removedMediaPlayback.OnRemoved();
			
			if (_onMediaPlaybackRemoved != null) {
				_onMediaPlaybackRemoved(removedMediaPlayback);
			}
			return true;
		}

	}

}
