using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.IceFirewallTraversalMethods
{
    /// <summary>
    /// Removes every media relay; OnMediaRelayInfoRemoved follows for each one.
    /// </summary>
    [RmepPayload(request = "IIceFirewallTraversal_RemoveAllMediaRelays")]
    public struct RemoveAllMediaRelays
    {
    }
}
