/*
 * Reply to CreateNewCSTASession under the same RMEP name, carrying the resulting CallID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionsMethods
{
    [RmepPayload(reply = "ICSTASessions_CreateNewCSTASession")]
    public struct CreateNewCSTASessionReply
    {
        public string CallID;
    }
}
