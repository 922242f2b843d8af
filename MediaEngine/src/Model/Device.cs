using System;
using System.Collections.Generic;
using MediaEngine.RMEP;


namespace MediaEngine.Model
{
	/// <summary>
	/// Represents the state known about a media device.
	/// Also, refer to MediaEngine.RMEP.RmepObject for Get/Refresh methods.
	/// </summary>
	public class Device : RmepObject
	{
		/// <summary>
		/// Devices are keyed by type plus UniqueId, so the same UniqueId may appear under different
		/// device types.
		/// </summary>
		private static Dictionary<Tuple<DVDeviceType, string>, Device> _registry
			= new Dictionary<Tuple<DVDeviceType, string>, Device>();

		public Device(MediaControls owner)
		{
			Owner = owner;
		}

		internal void OnCreated()
		{
			// Type and UniqueId must be set before this call, because the registry key is built
			// from them.
			AddToClassRegistry();
		}

		internal void OnRemoved()
		{
			// The key is rebuilt from Type and UniqueId. If either changed since OnCreated, a
			// different key is removed and the old entry stays.
			RemoveFromClassRegistry();
			RemoveFromGlobalRegistries();
		}

		private void AddToClassRegistry()
		{
			var key = new Tuple<DVDeviceType, string>(Type, UniqueId);
			// The indexer overwrites, so a second device with the same type and id replaces the
			// first without an error.
			_registry[key] = this;
		}

		private void RemoveFromClassRegistry()
		{
			var key = new Tuple<DVDeviceType, string>(Type, UniqueId);
			_registry.Remove(key);
		}

		internal static Device FindInClassRegistry(Tuple<DVDeviceType, string> key)
		{
			if (!_registry.ContainsKey(key))
				return null;
			return _registry[key];
		}

		#region   --- instance members ---

        /// <summary>
        /// Accesses Owner of Media Control
        /// </summary>
        public MediaControls Owner { get; internal set; }

        /// <summary>
        /// The device type.
        /// </summary>
        public DVDeviceType Type { get; internal set; }

        /// <summary>
        /// The system assigned device identifier.
        /// </summary>
        public string UniqueId { get; internal set; }

        /// <summary>
        /// The system assigned device name.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Whether the device is available.
        /// </summary>
        public bool IsAvailable { get; internal set; }

        /// <summary>
        /// Whether the device is the default device of its type.
        /// </summary>
        public bool IsDefaultDevice { get; internal set; }

        /// <summary>
        /// Whether the device is the default communications device of its type.
        /// </summary>
        public bool IsDefaultCommunicationsDevice { get; internal set; }

        /// <summary>
        /// The driver version of the device.
        /// </summary>
        public string DriverVersion { get; internal set; }

        /// <summary>
        /// The device priority.
        /// </summary>
        public int Priority { get; internal set; }

		/// <summary>
		/// The device is identified to the agent by Type and UniqueId, not by the object itself.
		/// </summary>
		public void SetPriority(int Priority, SuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			var request = new DeviceMethods.SetPriority
			{
				Type = Type,
				UniqueId = UniqueId,
				Priority = Priority,
			};
			SendRequest(request, onSuccess, onError);
		}

        /// <summary>
        /// Shows the device properties dialog.
        /// </summary>
        /// <param name="parentWindow"> The parent window handle of the dialog.</param>
		public void EditProperties(int parentWindow, SuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			var request = new DeviceMethods.EditProperties
			{
				Type = Type,
				UniqueId = UniqueId,
				parentWindow = parentWindow,
			};
			SendRequest(request, onSuccess, onError);
		}

		#region Device Persistence Attributes

		/// <summary>
		/// The composite identifier of the device.
		/// </summary>
		public string CompositeIdentifier { get; internal set; }

        /// <summary>
        /// The composite device name.
        /// </summary>
        public string CompositeDeviceName { get; internal set; }

        #endregion

        #region USB Query Attributes

        /// <summary>
        /// The UVC version of the device.
        /// </summary>
        public string UVCVersion { get; internal set; }

   		#endregion

		/// <summary>
		/// Gets the volume of the device.
		/// </summary>
		public delegate void GetVolumeSuccessHandler(RmepObject sender, int result);
		public void GetVolume(GetVolumeSuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			var request = new DeviceMethods.GetVolume
			{
				Type = Type,
				UniqueId = UniqueId,
			};
			SendRequestGetResultInternal(request, (sender, reply) =>
			{
				// The volume comes from the reply object; onSuccess is called only if one was
				// supplied.
				var result = ((DeviceMethods.GetVolumeReply)reply).GetVolume;
				if (onSuccess != null)
				{
					onSuccess(this, result);
				}
			}, onError);
		}

        /// <summary>
        /// Gets the master volume of the device.
        /// </summary>
        public delegate void GetMasterVolumeSuccessHandler(RmepObject sender, int result);
        public void GetMasterVolume(GetMasterVolumeSuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new DeviceMethods.GetMasterVolume
            {
                Type = Type,
                UniqueId = UniqueId,
            };
            SendRequestGetResultInternal(request, (sender, reply) =>
            {
                // The reply gives the master volume through the GetMasterVolume field, and it is
                // passed unchanged.
                var result = ((DeviceMethods.GetMasterVolumeReply)reply).GetMasterVolume;
                if (onSuccess != null)
                {
                    onSuccess(this, result);
                }
            }, onError);
        }

        /// <summary>
        /// Sets the volume of the device.
        /// </summary>
		public void SetVolume(int volume, SuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			// The volume is sent as given; any range check is left to the agent.
			var request = new DeviceMethods.SetVolume
			{
				Type = Type,
				UniqueId = UniqueId,
				volume = volume,
			};
			SendRequest(request, onSuccess, onError);
		}

		#endregion // --- instance members ---

    } // Device
} // MediaEngine.Model
