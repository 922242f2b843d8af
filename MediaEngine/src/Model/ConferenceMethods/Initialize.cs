/*
 * Request payload naming by ID the conference to initialize.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceMethods
{
    [RmepPayload(request = "IConference_Initialize")]
    public struct Initialize
    {
        public string ID;
    }
}
