/*
 * Request payload joining a conference by URI, tagged with a conversation ID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferencesMethods
{
    [RmepPayload(request = "IConferences_Join")]
    public struct Join
    {
        public string confUri;
        public string conversationId;
    }
}
