/*
 * Request payload naming by ID the conference to reject.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceMethods
{
    [RmepPayload(request = "IConference_Reject")]
    public struct Reject
    {
        public string ID;
    }
}
