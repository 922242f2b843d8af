/*
 * Notification payload for IEndpointEvents_OnAudioMute, carrying a single muted flag.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnAudioMute")]
    public class OnAudioMute
    {
        public bool muted;
    }
}
