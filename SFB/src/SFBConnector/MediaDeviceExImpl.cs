using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SFB.MediaManagerEx;
using Dv = MediaEngine.Model;
using MediaEngine.RMEP;
using MediaEngine.Logging;

namespace SFBConnector
{
    /// <summary>
    /// Implements the Media Device Interface. The Media Device wraps a device represented in MediaEngine.
    /// The media device can have varying capabilities that are a combined set of modes, formats, etc that
    /// are contained within the device response from the media engine.
    /// </summary>
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(_IMediaDeviceEventsEx))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class MediaDeviceExImpl : IMediaDeviceEx
    {
        /// <summary>
        /// One logger is shared by every device instance.
        /// </summary>
        private static Logger logger = new Logger(typeof(MediaDeviceExImpl));

        public event _IMediaDeviceEventsEx_OnSetPropertyEventHandler OnSetProperty;

        // For invoke
        internal void TestEvents()
        {
            // Exceptions from event subscribers are logged and swallowed so they never reach the
            // caller.
            try
            {
                if (OnSetProperty != null)
                    OnSetProperty(null, MM_EX_DEVICE_PROPERTY.MM_EX_DEVICE_PROPERTY_DEFAULTAUDIODEVICE, null, 0, null);
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }
        #region Fields and Constructor

        // Media Engine MediaPlatform 
        private MediaPlatformExImpl mediaPlatform;
        // The actual device along with the device info such as name, id, etc.
        private MediaDeviceInfoExImpl _mediaDeviceInfoExImpl;
        // The media engine model device that this device wraps on
        private Dv.Device modelDevice;
        /// <summary>
        /// Creates the device for the given media platform, wrapping the media engine device if one is given.
        /// </summary>
        public MediaDeviceExImpl(MediaPlatformExImpl mPlatform, Dv.Device d = null)
        {
            // Without a model device the info stays null and the volume, default and HID paths
            // have nothing to work on.
            mediaPlatform = mPlatform;
            if (d == null)
                return;
            
            modelDevice = d;

            // Audio devices get audio info and an initial volume read; video capturers get video
            // info; any other type leaves the info null.
            if (modelDevice.Type == Dv.DVDeviceType.DVDT_AudioCapture || modelDevice.Type == Dv.DVDeviceType.DVDT_AudioRender)
            {
                MediaDeviceInfoEx = new MediaAudioDeviceInfoExImpl(modelDevice);
                // Must run after the info is assigned, because the volume callback writes into it.
                UpdateVolume();
                return;
            }
            if (modelDevice.Type == Dv.DVDeviceType.DVDT_VideoCapture)
            {
                MediaDeviceInfoEx = new MediaVideoDeviceInfoExImpl(modelDevice);
            }
        }
        #endregion


        internal Dv.Device GetModelDevice() { return modelDevice; }
        public MediaDeviceInfoExImpl MediaDeviceInfoEx
        {
            get { return _mediaDeviceInfoExImpl; }
            set { _mediaDeviceInfoExImpl = value; }
        }

        /// <summary>
        /// Sets the out value to null first, so audio-only properties read on a non-audio device
        /// come back null instead of throwing.
        /// </summary>
        public void QueryProperty(MM_EX_DEVICE_PROPERTY enPropertyId, out object pvPropertyValue)
        {
            pvPropertyValue = null;
            if (enPropertyId == MM_EX_DEVICE_PROPERTY.MM_EX_DEVICE_PROPERTY_INFO)
            {
                pvPropertyValue = MediaDeviceInfoEx;
                return;
            }

            if (enPropertyId == MM_EX_DEVICE_PROPERTY.MM_EX_DEVICE_PROPERTY_VOLUME)
            {
                if (!(_mediaDeviceInfoExImpl is MediaAudioDeviceInfoExImpl))
                    return;
                pvPropertyValue = (_mediaDeviceInfoExImpl as MediaAudioDeviceInfoExImpl).Volume;
                return;
            }

            if (enPropertyId == MM_EX_DEVICE_PROPERTY.MM_EX_DEVICE_PROPERTY_DEFAULTAUDIODEVICE)
            {
                if (!(_mediaDeviceInfoExImpl is MediaAudioDeviceInfoExImpl))
                    return;
                pvPropertyValue = (_mediaDeviceInfoExImpl as MediaAudioDeviceInfoExImpl).DefaultAudioDevice;
                return;
            }

            if (enPropertyId == MM_EX_DEVICE_PROPERTY.MM_EX_DEVICE_PROPERTY_DEFAULTCOMMUNICATIONDEVICE)
            {
                if (!(_mediaDeviceInfoExImpl is MediaAudioDeviceInfoExImpl))
                    return;
                pvPropertyValue = (_mediaDeviceInfoExImpl as MediaAudioDeviceInfoExImpl).DefaultCommunicationDevice;
                return;
            }
            // Location raises the Win32 not-supported HRESULT so COM callers see a standard error
            // code.
            if (enPropertyId == MM_EX_DEVICE_PROPERTY.MM_EX_DEVICE_PROPERTY_LOCATION)
            {
                pvPropertyValue = null;
                // throw HRESULT_FROM_WIN32(ERROR_NOT_SUPPORTED)
                throw new System.Runtime.InteropServices.COMException("", COMErrorCodes.E_MM_NOTSUPPORTED);
            }

            // Any other property id throws.
            throw new System.NotImplementedException();
        }


        public void SetHIDCommand(bool FeatureOrUsage, uint BufferSize, ref byte Buffer, ulong TimeStamp)
        {
            logger.MethodEnter();
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Uses the known media device properties to set various media engine device properties. This method is 
        /// called in response to application requests. 
        /// Sets volume for Audio Renderer and Capturer. 
        /// Sets default device for both Audio devices.
        /// MM_EX_DEVICE_PROPERTY_MUTE is ignored and MM_EX_DEVICE_PROPERTY_INFO is not supported.
        /// </summary>
        /// <param name="enPropertyId">Specified device Property Id</param>
        /// <param name="vPropertyValue">Input value corresponding to Ex Property</param>
        /// <param name="pOperationContext">The Operation Context</param>
        public void SetProperty(MM_EX_DEVICE_PROPERTY enPropertyId, object vPropertyValue, IMediaOperationContextEx pOperationContext)
        {
            // Volume and the two default flags apply only to audio devices and are silently
            // ignored for others.
            logger.Debug("MediaDeviceExImpl::SetProperty MM_EX_DEVICE_PROPERTY: " + enPropertyId);
            if (enPropertyId == MM_EX_DEVICE_PROPERTY.MM_EX_DEVICE_PROPERTY_INFO)
            {
                logger.Debug("MediaDeviceExImpl::SetProperty MM_EX_DEVICE_PROPERTY_INFO");
                throw new System.NotImplementedException();
            }

            if (enPropertyId == MM_EX_DEVICE_PROPERTY.MM_EX_DEVICE_PROPERTY_VOLUME)
            {
                if (!(_mediaDeviceInfoExImpl is MediaAudioDeviceInfoExImpl))
                    return;

                // Maps the client range 0 to 65535 onto 0 to 100 with integer division, e.g. 32768
                // * 100 / 65535 = 50; values up to 655 give 0.
                int mediaEngineVolume = (int)vPropertyValue * 100 / 65535; // Calculate mediaEngine volume based on SfB volume [0, 65535]

                (MediaDeviceInfoEx as MediaAudioDeviceInfoExImpl).Volume = (int)vPropertyValue; // Set level for SfB
                
                // The cached client value is updated before the engine call, and the callback only
                // logs, so the cache does not wait on the engine's reply.
                modelDevice.SetVolume(mediaEngineVolume, delegate(RmepObject caller) 
                    {
                        logger.Debug("SetVolume, MediaEngine volume: " + mediaEngineVolume + ", Calculated lyncVolume: " + ((int) vPropertyValue).ToString()); 
                    }, null);
                return;
            }

            if (enPropertyId == MM_EX_DEVICE_PROPERTY.MM_EX_DEVICE_PROPERTY_DEFAULTAUDIODEVICE)
            {
                if (!(_mediaDeviceInfoExImpl is MediaAudioDeviceInfoExImpl))
                    return;
                (_mediaDeviceInfoExImpl as MediaAudioDeviceInfoExImpl).DefaultAudioDevice = (bool)vPropertyValue;
                return;
            }

            if (enPropertyId == MM_EX_DEVICE_PROPERTY.MM_EX_DEVICE_PROPERTY_DEFAULTCOMMUNICATIONDEVICE)
            {
                if (!(_mediaDeviceInfoExImpl is MediaAudioDeviceInfoExImpl))
                    return;
                (_mediaDeviceInfoExImpl as MediaAudioDeviceInfoExImpl).DefaultCommunicationDevice = (bool)vPropertyValue;
                return;
            }

            // Mute is accepted and ignored; info and any unknown id throw.
            if (enPropertyId == MM_EX_DEVICE_PROPERTY.MM_EX_DEVICE_PROPERTY_MUTE)
                return;

            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Reuses a HID wrapper cached by composite identifier; on a cache miss, builds one from
        /// the first engine HID control with the same identifier and caches it.
        /// </summary>
        public void GetHidDevice(out IMediaHidDeviceEx ppMediaHidDevice)
        {
            ppMediaHidDevice = null;
            // A device that is not part of a composite device (or is a file) has no HID control.
            if (modelDevice == null || modelDevice.CompositeIdentifier == null)
                return;
            try
            {
                // The dictionary indexer throws KeyNotFoundException on a miss, which is what
                // sends control into the creation path.
                if (MediaHidDeviceExImpl.mediaHidDeviceExImpls[modelDevice.CompositeIdentifier] != null)
                    ppMediaHidDevice = MediaHidDeviceExImpl.mediaHidDeviceExImpls[modelDevice.CompositeIdentifier];
            }
            catch (KeyNotFoundException)
            {
                // If no HID control matches, the out value stays null.
                foreach (Dv.HIDControl hid in MediaPlatformExImpl.mediaEngine.Endpoint.MediaControls.AvailableHIDControls)
                    if (hid.CompositeIdentifier == modelDevice.CompositeIdentifier)
                    {
                        MediaHidDeviceExImpl mediaHidDeviceEx = new MediaHidDeviceExImpl(mediaPlatform, hid);
                        MediaHidDeviceExImpl.mediaHidDeviceExImpls.Add(hid.CompositeIdentifier, mediaHidDeviceEx);
                        ppMediaHidDevice = mediaHidDeviceEx;
                        logger.Debug(String.Format("MediaHidDevice created, Name: {0} ID: {1}", hid.CompositeDeviceName, hid.CompositeIdentifier));
                        break;
                    }
            }

            return;
        }

        /// <summary>
        /// Updates the current device's properties with the collection of known
        /// properties provided.
        /// </summary>
        /// <param name="pVal">Collection provided of device properies</param>
        public void UpdateProperties(IMediaCollectionEx pVal)
        {
            logger.MethodEnter();
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Only audio devices are asked for volume; a reported -1 is skipped so the cached value is
        /// not overwritten.
        /// </summary>
        internal void UpdateVolume()
        {
            if (modelDevice.Type == Dv.DVDeviceType.DVDT_AudioCapture || modelDevice.Type == Dv.DVDeviceType.DVDT_AudioRender)
                modelDevice.GetVolume(delegate(RmepObject caller, int volume)
                {
                    if (volume != -1)
                        MediaDeviceInfoEx.SetVolume(volume);
                }, null);
        }
    }
}
