/*
 * Request payload like CreateNewCall, but also supplying the CallID up front and a remote contact
 * string.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallsMethods
{
    [RmepPayload(request = "ICalls_CreateNewCallEx")]
    public struct CreateNewCallEx
    {
        public string CallID;
        public string RemoteURL;
        public string remoteDisplayName;
        public string remoteContact;
    }
}
