/*
 * Request payload naming a session by CallID and a response ID to consume.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionMethods
{
    [RmepPayload(request = "ICSTASession_ConsumeResponse")]
    public struct ConsumeResponse
    {
        public string CallID;
        public int responseID;
    }
}
