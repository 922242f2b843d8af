/*
 * Request payload creating a conference on the service named by confSvc_URI.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferencesMethods
{
    [RmepPayload(request = "IConferences_CreateNewConference")]
    public struct CreateNewConference
    {
        public string confSvc_URI;
    }
}
