/*
 * Request payload naming by ID the conference to unmute as a whole.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceMethods
{
    [RmepPayload(request = "IConference_UnmuteAll")]
    public struct UnmuteAll
    {
        public string ID;
    }
}
