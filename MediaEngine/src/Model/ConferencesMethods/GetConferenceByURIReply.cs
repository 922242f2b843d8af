/*
 * Reply to GetConferenceByURI returning the matching conference's ID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferencesMethods
{
    [RmepPayload(reply = "IConferences_GetConferenceByURI")]
    public struct GetConferenceByURIReply
    {
        public string ID;
    }
}
