/*
 * Request payload naming by ID the conference to remove.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceMethods
{
    [RmepPayload(request = "IConference_Remove")]
    public struct Remove
    {
        public string ID;
    }
}
