/*
 * Reply to IConference_Initialize; it returns a CallID rather than an ID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceMethods
{
    [RmepPayload(reply = "IConference_Initialize")]
    public struct InitializeReply
    {
        public string CallID;
    }
}
