/*
 * Notification payload naming the active device for each of four roles: video input, audio input,
 * audio output and ringing.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnDeviceSelectionChanged")]
    public class OnDeviceSelectionChanged
    {
        public DeviceAttributes activeVideoInput;
        public DeviceAttributes activeAudioInput;
        public DeviceAttributes activeAudioOutput;
        public DeviceAttributes activeRingingDevice;
    }
}
