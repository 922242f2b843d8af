/*
 * Notification payload for OnConferenceServiceProvisioned; its only field is the conference
 * service URI string.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnConferenceServiceProvisioned")]
    public class OnConferenceServiceProvisioned
    {
        public string conferenceService_URI;
    }
}
