/*
 * Notification payload naming a removed conference service by URI, not by an ID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceServicesEvents
{
    [RmepPayload(notify = "IConferenceServicesEvents_OnConferenceServiceRemoved")]
    public struct OnConferenceServiceRemoved
    {
        public string conferenceService_URI;
    }
}
