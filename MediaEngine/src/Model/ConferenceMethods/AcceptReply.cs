/*
 * Reply to IConference_Accept; it returns a CallID, not a conference ID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceMethods
{
    [RmepPayload(reply = "IConference_Accept")]
    public struct AcceptReply
    {
        public string CallID;
    }
}
