/*
 * Reply to CreateNewConference returning the new conference's ID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferencesMethods
{
    [RmepPayload(reply = "IConferences_CreateNewConference")]
    public struct CreateNewConferenceReply
    {
        public string ID;
    }
}
