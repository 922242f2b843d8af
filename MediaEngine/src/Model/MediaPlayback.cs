/*
 * Represents one remote playback object on the client side and turns its commands into requests
 * sent through the RmepObject base. The owning manager builds an instance from a creation
 * notification, sets ID and calls OnCreated, which enters it in a static ID-keyed registry shared
 * by every instance. OnRemoved takes it out of that registry and the global ones. Setters and
 * commands copy the current ID into a request object and pass it to SendRequest with the caller's
 * callbacks. Completion notifications are matched against ID before the public event fires.
 */
using System;
using System.Collections.Generic;

namespace MediaEngine.Model
{
	public class MediaPlayback: MediaEngine.RMEP.RmepObject
	{	
		public MediaPlayback(MediaPlaybackManager owner) {
			Owner = owner;
		}
		/// <summary>
		/// Must run after ID is set, because the registry key is read from ID at this moment.
		/// </summary>
		internal void OnCreated() {
			AddToClassRegistry();
		}
		internal void OnRemoved() {
			RemoveFromClassRegistry();
			RemoveFromGlobalRegistries();
		}

		/// <summary>
		/// Indexer assignment replaces an existing entry, so a second playback with the same ID
		/// takes the first one's place here instead of failing.
		/// </summary>
		private void AddToClassRegistry() {
			string key = ID;
			_registry[key] = this;
		}
		/// <summary>
		/// The key is rebuilt from the current ID, so ID must not change between OnCreated and
		/// OnRemoved or the old entry stays in the registry.
		/// </summary>
		private void RemoveFromClassRegistry() {
			string key = ID;
			_registry.Remove(key);
		}
		/// <summary>
		/// Returns null for an unknown key instead of throwing; the manager's create reply resolves
		/// its result through this lookup.
		/// </summary>
		internal static MediaPlayback FindInClassRegistry(string key) {
			if (!_registry.ContainsKey(key))
				return null;
			return _registry[key];
		}
		
		public MediaPlaybackManager Owner { get; internal set; }
		public string ID { get; internal set; }
		private bool _loop;
		public bool Loop {
			get { return _loop; }
			internal set { _loop = value; }
		}
		public void SetLoop(bool value,
			MediaEngine.RMEP.SuccessHandler onSuccess=null,
			MediaEngine.RMEP.ErrorHandler onError=null) {
			// The field changes before the request is sent, so Loop reads the new value at once,
			// whatever the reply turns out to be.
			_loop = value;
			SendRequest(new MediaEngine.Model.MediaPlaybackMethods.SetLoop {ID=ID, Loop=value}, onSuccess, onError);
		}

		
		public void SetMediaSource(MediaSource mediaSource,
			MediaEngine.RMEP.SuccessHandler onSuccess=null,
			MediaEngine.RMEP.ErrorHandler onError=null) {
			var setMediaSource = new MediaEngine.Model.MediaPlaybackMethods.SetMediaSource();
			setMediaSource.ID = this.ID;
			// With a null source both source fields stay unset, but the request is still sent.
			if (mediaSource != null) {
				setMediaSource.mediaSource_ID = mediaSource.ID;
				setMediaSource.mediaSource_FileName = mediaSource.FileName;
			}
			SendRequest(setMediaSource, onSuccess, onError);
		}
		public void AddPlaybackDevice(Device device,
			MediaEngine.RMEP.SuccessHandler onSuccess=null,
			MediaEngine.RMEP.ErrorHandler onError=null) {
			var addPlaybackDevice = new MediaEngine.Model.MediaPlaybackMethods.AddPlaybackDevice();
			addPlaybackDevice.ID = this.ID;
			if (device != null) {
				addPlaybackDevice.device_Type = device.Type;
				addPlaybackDevice.device_UniqueId = device.UniqueId;
			}
			SendRequest(addPlaybackDevice, onSuccess, onError);
		}
		public void Play(
			MediaEngine.RMEP.SuccessHandler onSuccess=null,
			MediaEngine.RMEP.ErrorHandler onError=null) {
			var play = new MediaEngine.Model.MediaPlaybackMethods.Play();
			play.ID = this.ID;
			SendRequest(play, onSuccess, onError);
		}
		public void Stop(
			MediaEngine.RMEP.SuccessHandler onSuccess=null,
			MediaEngine.RMEP.ErrorHandler onError=null) {
			var stop = new MediaEngine.Model.MediaPlaybackMethods.Stop();
			stop.ID = this.ID;
			SendRequest(stop, onSuccess, onError);
		}

		public delegate void OnPlaybackCompletedHandler(MediaPlayback caller);
		private event OnPlaybackCompletedHandler _onPlaybackCompleted;
		public event OnPlaybackCompletedHandler OnPlaybackCompleted {
			add { _onPlaybackCompleted += value; }
			remove { _onPlaybackCompleted -= value; }
		}
		/// <summary>
		/// Returns false, without raising the event, when the notification names a different
		/// playback ID, so only the instance whose ID matches fires OnPlaybackCompleted.
		/// </summary>
		[MediaEngine.RMEP.RmepNotificationHandler(notificationType = typeof(MediaEngine.Model.MediaPlaybackEvents.OnPlaybackCompleted))]
		internal bool OnPlaybackCompletedInternalHandler(object notification) {
			var n = (MediaEngine.Model.MediaPlaybackEvents.OnPlaybackCompleted)notification;
			if ((ID != n.mediaPlayback_ID))
				return false;
			if (_onPlaybackCompleted != null) {
				_onPlaybackCompleted(this);
			}
			return true;
		}

		/// <summary>
		/// Static, so one table spans all managers, and a lookup by ID finds a playback whichever
		/// manager owns it.
		/// </summary>
		private static Dictionary<string, MediaPlayback> _registry = new Dictionary<string, MediaPlayback>();
	}

}
