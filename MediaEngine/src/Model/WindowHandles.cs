using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    /// <summary>
    /// The WindowHandles container class holds the video window handles (HWND values).
    /// There is no corresponding RMEP dictionary to this container class.
    /// </summary>
    public class WindowHandles : RmepObject
    {
        /// <summary>
        /// A list, not a set: adding the same handle twice keeps both entries.
        /// </summary>
        private List<IntPtr> _windowHandles;

        public WindowHandles(MediaControls owner)
        {
            Owner = owner;
            _windowHandles = new List<IntPtr>();
        }
        
        internal void OnCreated()
        {
        }

        internal void OnRemoved()
        {
            RemoveFromGlobalRegistries();
        }

        #region   --- container object methods ---

        /// <summary>
        /// Accesses Owner of Window Handles Container
        /// </summary>
		public MediaControls Owner { get; internal set; }

	    /// <summary>
        /// Returns a readonly version of the Window Handles List
        /// The resulting ReadOnlyCollection container will mimic the underlying container if the WindowHandles container instance changes.
        /// There is no corresponding RMEP dictionary to this accessor method.
	    /// </summary>
	    public ReadOnlyCollection<IntPtr> AsReadOnlyList()
        {
            // AsReadOnly wraps the current list instance. After UpdateWindowHandles replaces the
            // list, wrappers obtained earlier keep showing the old list.
            return _windowHandles.AsReadOnly();
        }

        internal void AddItem(IntPtr item)
        {
            _windowHandles.Add(item);
        }

        internal IntPtr FindAndDeleteItem(IntPtr item)
        {
            // Every copy of the handle is removed. The argument is returned whether it was present
            // or not, so the result does not say whether anything was deleted.
            _windowHandles.RemoveAll(x => x == item);
            return item;
        }

        #endregion

        #region

        /// <summary>
        /// Called by the library when the connection is lost; clears all window handles.
        /// The client must not invoke it.
        /// </summary>
        [RmepOnDisconnectedHandler(notificationOrder = NotificationOrder.GLOBAL)]
        internal void CleanupWindowHandlesOnDisconnected()
        {
            // Only the local list is cleared; no removed-events are raised for the handles.
            _windowHandles.Clear();
        }

        internal void UpdateWindowHandles(List<IntPtr> values)
        {
            // The list is copied, so later changes to values do not affect this container. It is
            // also a new instance, so existing read-only wrappers keep pointing at the previous
            // list.
            _windowHandles = new List<IntPtr>(values);
        }

        #endregion

        #region  --- methods ---

        /// <summary>
        /// Requests that a window handle be added.
        /// </summary>
        /// <param name="WindowHandle"> The window handle</param>
		public void Add(IntPtr WindowHandle, SuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			var request = new WindowHandlesMethods.Add
			{
				WindowHandle = WindowHandle,
			};
			// The handle is added to the local list only when the agent sends OnWindowHandleAdded,
			// not here.
			SendRequest(request, onSuccess, onError);
		}

		/// <summary>
		/// Requests that a window handle be removed.
		/// </summary>
		/// <param name="WindowHandle">The window handle</param>
		public void Remove(IntPtr WindowHandle, SuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			var request = new WindowHandlesMethods.Remove
			{
				WindowHandle = WindowHandle,
			};
			SendRequest(request, onSuccess, onError);
		}

        /// <summary>
        /// Requests that all window handles be removed.
        /// </summary>
		public void RemoveAll(SuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			// The local list changes only through later removal notifications.
			SendRequest(new WindowHandlesMethods.RemoveAll(), onSuccess, onError);
        }

        #endregion // --- methods ---

        #region --- events ---

        public delegate void OnWindowHandleAddedHandler(IntPtr WindowHandle);
        public delegate void OnWindowHandleRemovedHandler(IntPtr WindowHandle);

        private event OnWindowHandleAddedHandler _onWindowHandleAdded;
        /// <summary>
        /// Indicates that a New Window Handle has been Added. 
        /// </summary>
		public event OnWindowHandleAddedHandler OnWindowHandleAdded
		{
			add
			{
				_onWindowHandleAdded += value;
			}
			remove
			{
				_onWindowHandleAdded -= value;
			}
		}

		[RmepNotificationHandler(notificationType = typeof(WindowHandlesEvents.OnWindowHandleAdded))]
        internal bool OnWindowHandleAddedInternalHandler(object notification)
        {
            var item = ((WindowHandlesEvents.OnWindowHandleAdded)notification).WindowHandle;
            // A handle that is already present is added again, because the list allows duplicates.
            AddItem(item);
            if (_onWindowHandleAdded != null)
            {
                _onWindowHandleAdded(item);
            }
            return true;
        }

        private event OnWindowHandleRemovedHandler _onWindowHandleRemoved;
        /// <summary>
        /// Indicates that The Window Handle has been Removed
        /// </summary>
		public event OnWindowHandleRemovedHandler OnWindowHandleRemoved
		{
			add
			{
				_onWindowHandleRemoved += value;
			}
			remove
			{
				_onWindowHandleRemoved -= value;
			}
		}

		[RmepNotificationHandler(notificationType = typeof(WindowHandlesEvents.OnWindowHandleRemoved))]
        internal bool OnWindowHandleRemovedInternalHandler(object notification)
        {
            var item = ((WindowHandlesEvents.OnWindowHandleRemoved)notification).WindowHandle;
            // The removed-event fires even if the handle was not in the list.
            FindAndDeleteItem(item);
            if (_onWindowHandleRemoved != null)
            {
                _onWindowHandleRemoved(item);
            }
            return true;
        }

        #endregion // --- events ---
    }
}
