/*
 * Request payload naming by CallID the CSTA session to remove.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionMethods
{
    [RmepPayload(request = "ICSTASession_Remove")]
    public struct Remove
    {
        public string CallID;
    }
}
