/*
 * Reply to CreateCSTASessionForCall, matched by the shared RMEP name, returning the new session's
 * CallID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionsMethods
{
    [RmepPayload(reply = "ICSTASessions_CreateCSTASessionForCall")]
    public struct CreateCSTASessionForCallReply
    {
        public string CallID;
    }
}
