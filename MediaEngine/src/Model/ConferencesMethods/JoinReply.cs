/*
 * Reply to IConferences_Join returning the joined conference's ID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferencesMethods
{
    [RmepPayload(reply = "IConferences_Join")]
    public struct JoinReply
    {
        public string ID;
    }
}
