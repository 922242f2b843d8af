/*
 * Request payload with a single Enabled flag for conference services.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceServicesMethods
{
    [RmepPayload(request = "IConferenceServices_Enabled")]
    public struct SetEnabled
    {
        public bool Enabled;
    }
}
