/*
 * Notification payload wrapping the attributes of a newly created media relay info entry.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.IceFirewallTraversalEvents
{
    [RmepPayload(notify = "IIceFirewallTraversalEvents_OnMediaRelayInfoCreated")]
    public struct OnMediaRelayInfoCreated
    {
        public MediaRelayInfoAttributes mediaRelayInfo;
    }
}
