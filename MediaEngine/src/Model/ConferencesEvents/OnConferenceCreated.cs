/*
 * Notification payload wrapping the attributes of a newly created conference.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferencesEvents
{
    [RmepPayload(notify = "IConferencesEvents_OnConferenceCreated")]
    public struct OnConferenceCreated
    {
        public ConferenceAttributes conference;
    }
}
