/*
 * Describes one media device: its names, direction, type and identifiers. Both constructors take a
 * fresh DeviceId from a static counter shared by all instances. The model-device constructor
 * derives direction and type from the engine's device type. setDeviceInfo overwrites every field,
 * the id included. SetVolume does nothing here, though MediaDeviceExImpl.UpdateVolume calls it
 * with the engine's volume, so only an overriding subclass keeps that value.
 */
namespace SFBConnector
{
    using MediaEngine.Logging;
    using MediaEngine.Model;
    using MediaEngine.RMEP;
    using SFB.MediaManagerEx;
    using System;

    /// <summary> Implements the input class for the Media Device Interface. </summary>
    public class MediaDeviceInfoExImpl : IMediaDeviceInfoEx
    {
        public string Description { get; set; }
        public ulong DeviceId { get; set; }
        public string DisplayName { get; set; }
        public SFB.MediaManagerEx.MM_EX_MEDIA_DIRECTION MediaDirection { get; set; }
        public SFB.MediaManagerEx.MM_EX_MEDIA_TYPE MediaType { get; set; }
        public string MonikerDescription { get; set; }
        public bool PlayerDevice { get; set; }
        public uint ProductId { get; set; }
        public uint VendorId { get; set; }
        /// <summary> Default contructor. Sets some shim Device info class properties. </summary>
        public MediaDeviceInfoExImpl()
        {
            // Pre-increment means the first object built gets id 1 and the next gets 2.
            DeviceId = ++MediaDeviceInfoExImpl.idCounter;
        }
        public MediaDeviceInfoExImpl(MediaEngine.Model.Device device)
        {
            DeviceId = ++MediaDeviceInfoExImpl.idCounter;
            Description = device.Name;
            // A non-empty composite name wins. If CompositeDeviceName is null or "", DisplayName
            // falls back to device.Name.
            DisplayName = !String.IsNullOrEmpty(device.CompositeDeviceName) && device.CompositeDeviceName != "" ? device.CompositeDeviceName : device.Name;

            switch (device.Type)
            {
                case DVDeviceType.DVDT_AudioCapture:
                    MediaDirection = MM_EX_MEDIA_DIRECTION.MM_EX_MD_CAPTURE;
                    MediaType = MM_EX_MEDIA_TYPE.MM_EX_MT_AUDIO;
                    break;
                case DVDeviceType.DVDT_AudioRender:
                    MediaDirection = MM_EX_MEDIA_DIRECTION.MM_EX_MD_RENDER;
                    MediaType = MM_EX_MEDIA_TYPE.MM_EX_MT_AUDIO;
                    break;
                case DVDeviceType.DVDT_VideoCapture:
                    MediaDirection = MM_EX_MEDIA_DIRECTION.MM_EX_MD_CAPTURE;
                    MediaType = MM_EX_MEDIA_TYPE.MM_EX_MT_VIDEO;
                    break;
                default:
                    // Any type other than audio capture, audio render or video capture throws
                    // here. By then the counter has already advanced, so the id it took goes
                    // unused.
                    throw new NotImplementedException();
            }
        }

        /// <summary> set volume to MediaEngine device, can be overrided by subclass  </summary>
        public virtual void SetVolume(int volume)
        {
        }

        /// <summary>
        /// Replaces all nine properties with the caller's values, including the DeviceId the
        /// constructor generated.
        /// </summary>
        public void setDeviceInfo(string desc, ulong did, string name, MM_EX_MEDIA_DIRECTION direction, MM_EX_MEDIA_TYPE type, string moniker, bool isPlayer, uint pid, uint vid)
        {
            Description = desc;
            DeviceId = did;
            DisplayName = name;
            MediaDirection = direction;
            MediaType = type;
            MonikerDescription = moniker;
            PlayerDevice = isPlayer;
            ProductId = pid;
            VendorId = vid;
        }
        /// <summary>
        /// Starts at zero and is only incremented, once per constructor call.
        /// </summary>
        static ulong idCounter = 0;
    }
}
