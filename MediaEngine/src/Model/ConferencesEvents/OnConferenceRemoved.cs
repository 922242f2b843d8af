/*
 * Notification payload naming a removed conference only by its ID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferencesEvents
{
    [RmepPayload(notify = "IConferencesEvents_OnConferenceRemoved")]
    public struct OnConferenceRemoved
    {
        public string conference_ID;
    }
}
