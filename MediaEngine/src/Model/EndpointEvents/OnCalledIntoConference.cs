/*
 * Notification payload for OnCalledIntoConference, carrying the conference ID and a call ID as
 * strings.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnCalledIntoConference")]
    public class OnCalledIntoConference
    {
        public string conference_ID;
        public string call_CallID;
    }
}
