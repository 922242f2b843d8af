/*
 * Request payload adding a conference service by URI with its service type.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceServicesMethods
{
    [RmepPayload(request = "IConferenceServices_Add")]
    public struct Add
    {
        public string uri;
        public DVConferenceServiceType srvType;
    }
}
