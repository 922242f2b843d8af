/*
 * Request payload looking up a conference by its URI.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferencesMethods
{
    [RmepPayload(request = "IConferences_GetConferenceByURI")]
    public struct GetConferenceByURI
    {
        public string uri;
    }
}
