using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SOCKSProxyMethods
{
    /// <summary>
    /// Wire name drops the "Set" prefix; a null address is sent as it stands.
    /// </summary>
    [RmepPayload(request = "ISOCKSProxy_ServerAddress")]
    public struct SetServerAddress
    {
        public string ServerAddress;
    }
}
