/*
 * Keeps the client-side set of media sources for one endpoint, keyed by the ID and FileName pair,
 * in step with the remote side. CreateMediaSource only sends a request; the local object comes
 * into being when the created notification arrives. That handler copies the four properties,
 * registers the object, stores it here and raises the public event, and the removed handler undoes
 * this in reverse. The create reply is resolved through MediaSource's static registry, so it finds
 * the object only if the notification was handled first. A disconnect unregisters every tracked
 * source and empties the collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;



namespace MediaEngine.Model
{
	public class MediaSourceManager: MediaEngine.RMEP.RmepObject
	{	
		/// <summary>
		/// Tuple keys compare by value, so lookups can use freshly built tuples.
		/// </summary>
		private Dictionary<Tuple<string, string>, MediaSource> _mediaSources;
		
		public MediaSourceManager(Endpoint owner) {
			this.Owner = owner;
			
			_mediaSources = new Dictionary<Tuple<string, string>, MediaSource>();
		}
		internal void OnCreated() {
		}
		internal void OnRemoved() {
			RemoveFromGlobalRegistries();
		}
		
		public Endpoint Owner { get; internal set; }
		public ReadOnlyDictionary<Tuple<string, string>, MediaSource> AsReadOnlyMap() {
			// A live view over the dictionary, not a copy.
			return new ReadOnlyDictionary<Tuple<string, string>, MediaSource>(this._mediaSources);
		}
		internal void AddItem(MediaSource item) {
			var key = new Tuple<string, string>(item.ID, item.FileName);
			// Throws ArgumentException if the same (ID, FileName) pair is already stored.
			this._mediaSources.Add(key, item);
		}
		internal MediaSource FindItem(Tuple<string, string> key) {
			// The indexer throws KeyNotFoundException for an unknown pair.
			return _mediaSources[key];
		}
		internal MediaSource FindAndDeleteItem(Tuple<string, string> key) {
			// Throws before removing anything when the pair is absent.
			var item = _mediaSources[key];
			_mediaSources.Remove(key);
			return item;
		}
		[MediaEngine.RMEP.RmepOnDisconnectedHandler]
		internal void CleanupMediaSourcesOnDisconnected() {
			// OnRemoved does not touch this dictionary, so enumeration is undisturbed; the
			// dictionary is cleared only after every item is unregistered.
			foreach (var item in _mediaSources.Values) {
				item.OnRemoved();
			}
			_mediaSources.Clear();
		}
		public delegate void CreateMediaSourceSuccessHandler(MediaEngine.RMEP.RmepObject sender, MediaSource result);
		public void CreateMediaSource(string id, string filename,
			CreateMediaSourceSuccessHandler onSuccess=null,
			MediaEngine.RMEP.ErrorHandler onError=null) {
			var createMediaSource = new MediaEngine.Model.MediaSourceManagerMethods.CreateMediaSource();
			// These values go to the remote side; the lookup key below comes from the reply's ID
			// and FileName, not from these arguments.
			createMediaSource.id = id;
			createMediaSource.filename = filename;
			SendRequestGetResultInternal(createMediaSource,
				delegate(MediaEngine.RMEP.RmepObject sender, object reply) {
					MediaEngine.Model.MediaSourceManagerMethods.CreateMediaSourceReply retVal = (MediaEngine.Model.MediaSourceManagerMethods.CreateMediaSourceReply)reply;
					Tuple<string, string> key = new Tuple<string, string>(retVal.ID, retVal.FileName);
					// Null if the created notification for this pair has not been handled yet, and
					// onSuccess then receives null.
					var createdItem = MediaSource.FindInClassRegistry(key);
					if (onSuccess != null) {
						onSuccess(this, createdItem);
					}
				}
				, onError
			);
		}

		public delegate void OnMediaSourceCreatedHandler(MediaSource mediaSource);
		private event OnMediaSourceCreatedHandler _onMediaSourceCreated;
		public event OnMediaSourceCreatedHandler OnMediaSourceCreated {
			add { _onMediaSourceCreated += value; }
			remove { _onMediaSourceCreated -= value; }
		}
		[MediaEngine.RMEP.RmepNotificationHandler(notificationType = typeof(MediaEngine.Model.MediaSourceManagerEvents.OnMediaSourceCreated))]
		internal bool OnMediaSourceCreatedInternalHandler(object notification) {
			var n = (MediaSourceManagerEvents.OnMediaSourceCreated)notification;
			var createdMediaSource = new MediaEngine.Model.MediaSource(this);
			createdMediaSource.ID = n.mediaSource.ID;
			createdMediaSource.FileName = n.mediaSource.FileName;
			createdMediaSource.FrameDuration = n.mediaSource.FrameDuration;
			createdMediaSource.Complete = n.mediaSource.Complete;
			// Called after ID and FileName are set, since the registry key is built from them.
			createdMediaSource.OnCreated();
			
			AddItem(createdMediaSource);
			
			if (_onMediaSourceCreated != null) {
				_onMediaSourceCreated(createdMediaSource);
			}
			return true;
		}

		public delegate void OnMediaSourceRemovedHandler(MediaSource mediaSource);
		private event OnMediaSourceRemovedHandler _onMediaSourceRemoved;
		public event OnMediaSourceRemovedHandler OnMediaSourceRemoved {
			add { _onMediaSourceRemoved += value; }
			remove { _onMediaSourceRemoved -= value; }
		}
		[MediaEngine.RMEP.RmepNotificationHandler(notificationType = typeof(MediaEngine.Model.MediaSourceManagerEvents.OnMediaSourceRemoved))]
		internal bool OnMediaSourceRemovedInternalHandler(object notification) {
			var n = (MediaSourceManagerEvents.OnMediaSourceRemoved)notification;
			// Must produce the same pair AddItem stored, or FindAndDeleteItem throws.
			Tuple<string, string> key = new Tuple<string, string>(n.mediaSource_ID, n.mediaSource_FileName);
			var removedMediaSource = FindAndDeleteItem(key);
			if (removedMediaSource != null)
				removedMediaSource.OnRemoved();
			
			// Subscribers receive the object after it has left both this dictionary and the
			// registries.
			if (_onMediaSourceRemoved != null) {
				_onMediaSourceRemoved(removedMediaSource);
			}
			return true;
		}

	}

}
