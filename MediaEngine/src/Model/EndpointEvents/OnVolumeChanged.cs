/*
 * Declares three notification payloads, for audio input, audio output and ringing volume, each
 * carrying the new level as an int newVal.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnAudioInputVolumeChanged")]
    public class OnAudioInputVolumeChanged
    {
        public int newVal;
    }
}

namespace MediaEngine.Model.EndpointEvents
{
    /// <summary>
    /// Same single-field shape as the input event; only the notify name tells the two apart.
    /// </summary>
    [RmepPayload(notify = "IEndpointEvents_OnAudioOutputVolumeChanged")]
    public class OnAudioOutputVolumeChanged
    {
        public int newVal;
    }
}

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnRingingVolumeChanged")]
    public class OnRingingVolumeChanged
    {
        public int newVal;
    }
}
