/*
 * Notification payload naming a removed media relay info entry only by its ID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.IceFirewallTraversalEvents
{
    [RmepPayload(notify = "IIceFirewallTraversalEvents_OnMediaRelayInfoRemoved")]
    public struct OnMediaRelayInfoRemoved
    {
        public string mediaRelayInfo_ID;
    }
}
