using System.Collections.Generic;
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
	/// <summary>
	/// The HIDControl class represents the display and indicator controls of a device.
	/// Also, refer to MediaEngine.RMEP.RmepObject for Get/Refresh methods.
	/// </summary>
	public class HIDControl : RmepObject
	{
		/// <summary>
		/// HIDControls are keyed by CompositeIdentifier alone. A null identifier makes the
		/// dictionary calls throw ArgumentNullException.
		/// </summary>
		private static Dictionary<string, HIDControl> _registry = new Dictionary<string, HIDControl>();

		public HIDControl(MediaControls owner)
		{
			Owner = owner;
		}

		internal void OnCreated()
		{
			// CompositeIdentifier must be set before this call, because it is the registry key.
			AddToClassRegistry();
		}

		internal void OnRemoved()
		{
			// Removes using the current CompositeIdentifier, which must still match the one used
			// at creation.
			RemoveFromClassRegistry();
			RemoveFromGlobalRegistries();
		}

		private void AddToClassRegistry()
		{
			var key = this.CompositeIdentifier;
			// Overwrites any existing control with the same identifier.
			_registry[key] = this;
		}

		private void RemoveFromClassRegistry()
		{
			var key = this.CompositeIdentifier;
			_registry.Remove(key);
		}

		internal static HIDControl FindInClassRegistry(string key)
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
        /// The composite identifier of the device.
        /// </summary>
        public string CompositeIdentifier { get; internal set; }

        /// <summary>
        /// The composite device name.
        /// </summary>
        public string CompositeDeviceName { get; internal set; }

        /// <summary>
        /// The UCQ string of the device.
        /// </summary>
        public string UCQ { get; internal set; }

		#region Device Capabilities

		/// <summary>
		/// The device capabilities.
		/// </summary>
		public string Capabilities { get; internal set; }

		#endregion // Device Capabilities

		#region Display Control (methods)

		/// <summary>
		/// Clears display content, function key labels, backlights and icons.
		/// </summary>
		public void ResetAll(SuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			// Each display request is addressed by CompositeIdentifier only.
			var request = new HIDControlMethods.ResetAll
			{
				CompositeIdentifier = this.CompositeIdentifier,
			};
			SendRequest(request, onSuccess, onError);
		}

		/// <summary>
		/// Sets the display setup information of the device.
		/// </summary>
		/// <param name="LanguageID">The display language.</param>
		/// <param name="Major">The major display setup value.</param>
		/// <param name="minor">The minor display setup value.</param>
		public void SetDisplaySetupInfo(int LanguageID, int Major, int minor, SuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			var request = new HIDControlMethods.SetDisplaySetupInfo
			{
				CompositeIdentifier = this.CompositeIdentifier,
				LanguageID = LanguageID,
				Major = Major,
				minor = minor,
			};
			SendRequest(request, onSuccess, onError);
		}

		/// <summary>
		/// Configures screen selection, backlight, clearing and enabling of the display.
		/// </summary>
		public void SetDisplayControl(DVDisplayControlScreenSelect screenSelect,
			bool backlight, bool clearDisplay, bool enableDisplay, SuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			var request = new HIDControlMethods.SetDisplayControl
			{
				CompositeIdentifier = this.CompositeIdentifier,
				screenSelect = screenSelect,
				backlight = backlight,
				clearDisplay = clearDisplay,
				enableDisplay = enableDisplay,
			};
			SendRequest(request, onSuccess, onError);
		}

		/// <summary>
		/// Shows or hides display indicator icons. To clear all icons, pass False to all arguments.
		/// </summary>
		public void SetIcons(bool callForwarding, bool newVoicemail, bool speaker, bool mute,
			SuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			// Passing false for all four flags clears every icon.
			var request = new HIDControlMethods.SetIcons
			{
				CompositeIdentifier = this.CompositeIdentifier,
				callForwarding = callForwarding,
				newVoicemail = newVoicemail,
				speaker = speaker,
				mute = mute,
			};
			SendRequest(request, onSuccess, onError);
		}

		/// <summary>
		/// Sets the text of a display field.
		/// </summary>
		public void SetLCDText(DVDisplayFieldSupportIndex textFieldIndex, string textValue, SuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			var request = new HIDControlMethods.SetLCDText
			{
				CompositeIdentifier = this.CompositeIdentifier,
				textFieldIndex = textFieldIndex,
				textValue = textValue,
			};
			SendRequest(request, onSuccess, onError);
		}

        /// <summary>
        /// Sets the state of the LED with the given usage.
        /// </summary>
        public void SetLEDState(int usage, bool on, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new HIDControlMethods.SetLEDState
            {
                CompositeIdentifier = this.CompositeIdentifier,
                usage = usage,
                on = on,
            };
            SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Sets the presence LED of the device.
        /// </summary>
        public void SetPresenceLED(DVDeviceDisplayPresence presenceState, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new HIDControlMethods.SetPresenceLED
            {
                CompositeIdentifier = this.CompositeIdentifier,
                presenceState = presenceState,
            };
            SendRequest(request, onSuccess, onError);
        }

		#endregion // Display Control (methods)

		#endregion // --- instance members ---

    } // HIDControl
} // MediaEngine.Model
