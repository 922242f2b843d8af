using System;

using MediaEngine.Model;
using MediaEngine.RMEP;
using MediaEngine.Utils;

namespace MediaEngine.Model
{
    /// <summary>
    /// Class that represents a connection to the Media Engine's RMEP server.
    /// Provides access to the underlying API objects.
    /// </summary>
    public sealed class MediaEngineLibrary : RmepObject
    {
        /// <summary>
        /// The instance is built eagerly by the static initializer, so every caller shares one
        /// connection object and its sub-objects exist before first use.
        /// </summary>
        private static readonly MediaEngineLibrary instance = new MediaEngineLibrary();

        /// <summary>
        /// Singleton instance of MediaEngineLibrary
        /// </summary>
        public static MediaEngineLibrary Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Constructs a MediaEngineLibrary object, initializing all sub-objects.
        /// </summary>
        private MediaEngineLibrary()
        {
            // Each sub-object receives this library as its owner, so they must be created here in
            // the constructor and not before the singleton exists.
            Licensing = new Licensing(this);
            DebugLogging = new DebugLogging(this);
            HardwareCaps = new HardwareCaps(this);
            Endpoint = new Endpoint(this);
        }

        /// <summary>
        /// Intentionally empty; nothing has to happen when the library object is created.
        /// </summary>
        internal void OnCreated()
        {
        }

        /// <summary>
        /// Unregisters this object from the global registries, so it no longer receives routed
        /// notifications after removal.
        /// </summary>
        internal void OnRemoved()
        {
            RemoveFromGlobalRegistries();
        }

        public Licensing Licensing { get; internal set; }

        public DebugLogging DebugLogging { get; internal set; }

        public HardwareCaps HardwareCaps { get; internal set; }

        public Endpoint Endpoint {get; internal set;}

        /// <summary>
        /// Called when the Media Engine service version negotiation is completed
        /// successfully.
        /// </summary>
        public event OnConnectedHandler OnConnected;

        /// <summary>
        /// Called when the connection to the Media Engine service is lost.
        /// </summary>
        public event OnDisconnectedHandler OnDisconnected;

        /// <summary>
        /// Delegate type for the OnConnected event. The caller is a reference to the
        /// library generating the event.
        /// </summary>
        public delegate void OnConnectedHandler(MediaEngineLibrary caller);

        /// <summary>
        /// Delegate type for the OnDisconnected event. The caller is a reference to the
        /// library generating the event.
        /// </summary>
        public delegate void OnDisconnectedHandler(MediaEngineLibrary caller);

        /// <summary>
        ///  Internal handler for OnConnected event. Invokes the user-supplied
        ///  OnConnected event handler, if there is one.
        /// </summary>
        [RmepOnConnectedHandler(notificationOrder = NotificationOrder.LIBRARY)]
        internal void OnConnectedHandlerInternal()
        {
            // Invoke only when a handler is attached; raising an event with no subscribers would
            // throw a NullReferenceException.
            if (OnConnected != null)
            {
                OnConnected(this);
            }
            // The stored settings are applied after the user handler has run, on every connect
            // including reconnects. Settings written while disconnected therefore take effect on
            // the next connection.
            ApplyMediaSettings();
        }

        /// <summary>
        ///  Internal handler for OnDisconnected event. Invokes the user-supplied OnDisconnected event handler, if there is one.
        /// </summary>
        [RmepOnDisconnectedHandler(notificationOrder = NotificationOrder.LIBRARY)]
        internal void OnDisconnectedHandlerInternal()
        {
            // Invoke only when a handler is attached; raising an event with no subscribers would
            // throw a NullReferenceException.
            if (OnDisconnected != null)
            {
                OnDisconnected(this);
            }
        }

        /// <summary>
        /// Persist media features settings in the windows registry
        /// </summary>
        public static class MediaControlsSettingsStorage
        {
            /// <summary>
            /// Both values live under one subkey of the Media Engine root path.
            /// </summary>
            private static string _settingKeyPath = RegistrySettings.MediaEngineRootPath + "\\\\MediaControls";
            private static string _AECKeyName = "AcousticEchoCancellation";
            private static string _MGCKeyName = "MicrophoneGainControl";

            /// <summary>
            /// Helper to read value of 'AcousticEchoCancellation' from the windows registry
            /// </summary>
            public static bool ReadAEC()
            {
                // Reads only the current user's hive. When the value is absent, the default true
                // is returned, so echo cancellation is on unless it was explicitly turned off.
                return RegistrySettings.Read(RegistryRootKey.CurrentUserOnly, _settingKeyPath, _AECKeyName, true);
            }

            /// <summary>
            /// Helper to write value of 'AcousticEchoCancellation' into the windows registry
            /// </summary>
            public static void WriteAEC(bool valueToWrite)
            {
                // Write takes no root key argument, so the hive it writes to is decided by
                // RegistrySettings.Write.
                RegistrySettings.Write(_settingKeyPath, _AECKeyName, valueToWrite);
            }

            /// <summary>
            /// Helper to read value of 'MicrophoneGainControl' from the windows registry
            /// </summary>
            public static bool ReadMGC()
            {
                // Reads only the current user's hive and defaults to true, so gain control is on
                // unless it was explicitly turned off.
                return RegistrySettings.Read(RegistryRootKey.CurrentUserOnly, _settingKeyPath, _MGCKeyName, true);
            }

            /// <summary>
            /// Helper to write value of 'MicrophoneGainControl' into the windows registry
            /// </summary>
            public static void WriteMGC(bool valueToWrite)
            {
                // Write takes no root key argument, so the hive it writes to is decided by
                // RegistrySettings.Write.
                RegistrySettings.Write(_settingKeyPath, _MGCKeyName, valueToWrite);
            }
        }

        /// <summary>
        /// Helper to apply all Media Engine settings.
        /// </summary>
        internal void ApplyMediaSettings()
        {
            // MS Media Stack settings
            this.Endpoint.MediaControls.SetDefaultMicrophoneGainControl(MediaControlsSettingsStorage.ReadMGC(), null, null);

            // webRTC and Speex echo cancellation switching
            this.Endpoint.MediaControls.SetDefaultAcousticEchoCancellation(MediaControlsSettingsStorage.ReadAEC(), null, null);
        }
    }
}
