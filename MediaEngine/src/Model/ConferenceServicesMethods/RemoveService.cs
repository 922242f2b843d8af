/*
 * Request payload naming by URI the conference service to remove.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceServicesMethods
{
    [RmepPayload(request = "IConferenceServices_RemoveService")]
    public struct RemoveService
    {
        public string uri;
    }
}
