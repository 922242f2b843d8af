/*
 * Represents one remote media source, identified by the pair of ID and FileName, and sends
 * streaming data for it through the RmepObject base. Its manager fills the properties from a
 * creation notification and calls OnCreated, which enters the instance in a static registry keyed
 * by that pair; OnRemoved reverses this. Each streaming method copies the pair into a request
 * together with its own fields and hands it to SendRequest. A completion notification naming the
 * same pair updates Complete and then raises the public event.
 */
using System;
using System.Collections.Generic;

namespace MediaEngine.Model
{
	public class MediaSource: MediaEngine.RMEP.RmepObject
	{	
		public MediaSource(MediaSourceManager owner) {
			Owner = owner;
		}
		internal void OnCreated() {
			AddToClassRegistry();
		}
		internal void OnRemoved() {
			RemoveFromClassRegistry();
			RemoveFromGlobalRegistries();
		}

		private void AddToClassRegistry() {
			// Tuple equality compares components by value, so a tuple built later from the same
			// two strings, say ("7", "clip.mp4"), finds this entry.
			Tuple<string, string> key = new Tuple<string, string>(ID, FileName);
			_registry[key] = this;
		}
		private void RemoveFromClassRegistry() {
			// Both ID and FileName must be unchanged since OnCreated, or this key misses the
			// stored entry.
			Tuple<string, string> key = new Tuple<string, string>(ID, FileName);
			_registry.Remove(key);
		}
		/// <summary>
		/// Returns null for an unknown pair, not an exception.
		/// </summary>
		internal static MediaSource FindInClassRegistry(Tuple<string, string> key) {
			if (!_registry.ContainsKey(key))
				return null;
			return _registry[key];
		}
		
		public MediaSourceManager Owner { get; internal set; }
		public string ID { get; internal set; }
		public string FileName { get; internal set; }
		public int FrameDuration { get; internal set; }
		public bool Complete { get; internal set; }
		
		/// <summary>
		/// Only sends the metadata; the local FrameDuration is not updated from frameDuration.
		/// </summary>
		public void StreamingMetadata(string codec, int frameDuration,
			MediaEngine.RMEP.SuccessHandler onSuccess=null,
			MediaEngine.RMEP.ErrorHandler onError=null) {
			var streamingMetadata = new MediaEngine.Model.MediaSourceMethods.StreamingMetadata();
			streamingMetadata.ID = this.ID;
			streamingMetadata.FileName = this.FileName;
			streamingMetadata.codec = codec;
			streamingMetadata.frameDuration = frameDuration;
			SendRequest(streamingMetadata, onSuccess, onError);
		}
		/// <summary>
		/// Each frame is a separate request with its own callbacks, and no local state changes.
		/// </summary>
		public void StreamingFrame(int length, string payload, double frameTime, double frameCreationTime,
			MediaEngine.RMEP.SuccessHandler onSuccess=null,
			MediaEngine.RMEP.ErrorHandler onError=null) {
			var streamingFrame = new MediaEngine.Model.MediaSourceMethods.StreamingFrame();
			streamingFrame.ID = this.ID;
			streamingFrame.FileName = this.FileName;
			streamingFrame.length = length;
			streamingFrame.payload = payload;
			streamingFrame.frameTime = frameTime;
			streamingFrame.frameCreationTime = frameCreationTime;
			SendRequest(streamingFrame, onSuccess, onError);
		}
		public void StreamingEnd(
			MediaEngine.RMEP.SuccessHandler onSuccess=null,
			MediaEngine.RMEP.ErrorHandler onError=null) {
			var streamingEnd = new MediaEngine.Model.MediaSourceMethods.StreamingEnd();
			streamingEnd.ID = this.ID;
			streamingEnd.FileName = this.FileName;
			SendRequest(streamingEnd, onSuccess, onError);
		}

		public delegate void OnCompletedHandler(MediaSource caller);
		private event OnCompletedHandler _onCompleted;
		public event OnCompletedHandler OnCompleted {
			add { _onCompleted += value; }
			remove { _onCompleted -= value; }
		}
		[MediaEngine.RMEP.RmepNotificationHandler(notificationType = typeof(MediaEngine.Model.MediaSourceEvents.OnCompleted))]
		internal bool OnCompletedInternalHandler(object notification) {
			var n = (MediaEngine.Model.MediaSourceEvents.OnCompleted)notification;
			// Both parts must match: a source with the same ID but another FileName is skipped,
			// and false is returned.
			if ((ID != n.mediaSource_ID) || (FileName != n.mediaSource_FileName))
				return false;
			// Complete is updated before subscribers run, so handlers already see the new value.
			this.Complete = n.complete;
			if (_onCompleted != null) {
				_onCompleted(this);
			}
			return true;
		}

		/// <summary>
		/// Static and shared by all managers, keyed by the (ID, FileName) pair.
		/// </summary>
		private static Dictionary<Tuple<string, string>, MediaSource> _registry = new Dictionary<Tuple<string, string>, MediaSource>();
	}

}
