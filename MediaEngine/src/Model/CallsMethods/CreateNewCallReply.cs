/*
 * Reply to CreateNewCall under the same RMEP name, returning a CallID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallsMethods
{
    [RmepPayload(reply = "ICalls_CreateNewCall")]
    public struct CreateNewCallReply
    {
        public string CallID;
    }
}
