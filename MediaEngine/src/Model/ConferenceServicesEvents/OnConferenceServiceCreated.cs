/*
 * Notification payload wrapping the attributes of a newly created conference service in one field.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceServicesEvents
{
    [RmepPayload(notify = "IConferenceServicesEvents_OnConferenceServiceCreated")]
    public struct OnConferenceServiceCreated
    {
        public ConferenceServiceAttributes conferenceService;
    }
}
