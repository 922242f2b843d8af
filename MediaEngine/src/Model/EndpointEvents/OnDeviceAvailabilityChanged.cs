/*
 * Notification payload that lists devices for video input, audio input, audio output and ringing.
 * Each role appears twice, once as the available set and once as a prioritized set, and the
 * payload ends with the available HID controls.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnDeviceAvailabilityChanged")]
    public class OnDeviceAvailabilityChanged
    {
        public List<DeviceAttributes> availableVideoInputDevices;
        public List<DeviceAttributes> availableAudioInputDevices;
        public List<DeviceAttributes> availableAudioOutputDevices;
        public List<DeviceAttributes> availableAudioRingingDevices;
        public List<DeviceAttributes> prioritizedVideoInputDevices;
        public List<DeviceAttributes> prioritizedAudioInputDevices;
        public List<DeviceAttributes> prioritizedAudioOutputDevices;
        public List<DeviceAttributes> prioritizedAudioRingingDevices;
        /// <summary>
        /// HID controls use their own attribute type rather than DeviceAttributes.
        /// </summary>
        public List<HIDControlAttributes> availableHIDControls;
    }
}
