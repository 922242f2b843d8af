/*
 * Request payload opening a new call to a remote URL with a display name.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallsMethods
{
    [RmepPayload(request = "ICalls_CreateNewCall")]
    public struct CreateNewCall
    {
        public string RemoteURL;
        public string remoteDisplayName;
    }
}
