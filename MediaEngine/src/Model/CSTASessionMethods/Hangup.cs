/*
 * Request payload that names the CSTA session to hang up by CallID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionMethods
{
    [RmepPayload(request = "ICSTASession_Hangup")]
    public struct Hangup
    {
        public string CallID;
    }
}
