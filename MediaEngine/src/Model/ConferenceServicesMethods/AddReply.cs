/*
 * Reply to IConferenceServices_Add returning the service's URI.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceServicesMethods
{
    [RmepPayload(reply = "IConferenceServices_Add")]
    public struct AddReply
    {
        public string URI;
    }
}
