using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SOCKSProxyMethods
{
    /// <summary>
    /// Wire name drops the "Set" prefix; the port is not range-checked on this side.
    /// </summary>
    [RmepPayload(request = "ISOCKSProxy_ServerPort")]
    public struct SetServerPort
    {
        public int ServerPort;
    }
}
