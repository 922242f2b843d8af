/*
 * Reply to CreateNewCallEx under the same RMEP name, returning a CallID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallsMethods
{
    [RmepPayload(reply = "ICalls_CreateNewCallEx")]
    public struct CreateNewCallExReply
    {
        public string CallID;
    }
}
