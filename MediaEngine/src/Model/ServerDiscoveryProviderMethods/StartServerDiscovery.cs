using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ServerDiscoveryProviderMethods
{
    /// <summary>
    /// user and password may be null; do not log this payload.
    /// </summary>
    [RmepPayload(request = "IServerDiscoveryProvider_StartServerDiscovery")]
    public struct StartServerDiscovery
    {
        public string sipAOR;
        public string user;
        public string password;
    }
}
