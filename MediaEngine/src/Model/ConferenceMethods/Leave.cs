/*
 * Request payload naming by ID the conference to leave.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceMethods
{
    [RmepPayload(request = "IConference_Leave")]
    public struct Leave
    {
        public string ID;
    }
}
