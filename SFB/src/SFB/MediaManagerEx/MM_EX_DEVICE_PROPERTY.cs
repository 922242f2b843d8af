/*
 * Device property identifiers with explicit values, covering info, device and system volume and
 * mute, default-device flags, audio endpoints, player looping and location.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_DEVICE_PROPERTY")]
    public enum MM_EX_DEVICE_PROPERTY
    {
        /// <summary>
        /// QueryProperty and SetProperty on IMediaVideoSinkDeviceEx take these members to pick the
        /// property.
        /// </summary>
        MM_EX_DEVICE_PROPERTY_INFO = 0x00029401,
        MM_EX_DEVICE_PROPERTY_VOLUME = 0x00020C02,
        MM_EX_DEVICE_PROPERTY_SYSTEM_VOLUME = 0x00020C03,
        MM_EX_DEVICE_PROPERTY_MUTE = 0x00020804,
        MM_EX_DEVICE_PROPERTY_SYSTEM_MUTE = 0x00020805,
        MM_EX_DEVICE_PROPERTY_DEFAULTAUDIODEVICE = 0x00028806,
        MM_EX_DEVICE_PROPERTY_DEFAULTCOMMUNICATIONDEVICE = 0x00028807,
        MM_EX_DEVICE_PROPERTY_AVAILABLE_AUDIO_ENDPOINTS = 0x00028C08,
        MM_EX_DEVICE_PROPERTY_ACTIVE_AUDIO_ENDPOINT = 0x00029009,
        MM_EX_DEVICE_PROPERTY_PLAYER_MEDIA_CONFIG_LOOPINGENABLED = 0x0002080A,
        MM_EX_DEVICE_PROPERTY_LOCATION = 0x0002100B,
    }
}
