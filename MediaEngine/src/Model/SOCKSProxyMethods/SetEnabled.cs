using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SOCKSProxyMethods
{
    /// <summary>
    /// Wire name drops the "Set" prefix; switches the SOCKS proxy on or off.
    /// </summary>
    [RmepPayload(request = "ISOCKSProxy_Enabled")]
    public struct SetEnabled
    {
        public bool Enabled;
    }
}
