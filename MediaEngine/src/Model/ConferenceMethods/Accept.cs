/*
 * Request payload naming by ID the conference to accept.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceMethods
{
    [RmepPayload(request = "IConference_Accept")]
    public struct Accept
    {
        public string ID;
    }
}
