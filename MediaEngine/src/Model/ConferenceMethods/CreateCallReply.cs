/*
 * Reply to IConference_CreateCall returning the CallID of the created call.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceMethods
{
    [RmepPayload(reply = "IConference_CreateCall")]
    public struct CreateCallReply
    {
        public string CallID;
    }
}
