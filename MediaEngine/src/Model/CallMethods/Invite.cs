/*
 * Request payload naming, by CallID, the call for the Invite request.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_Invite")]
    public struct Invite
    {
        public string CallID;
    }
}
