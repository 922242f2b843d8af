/*
 * Flow property identifiers for peer location and federation, remote IP address, FTURN and
 * early-media flags, device capabilities, bypass state and negotiated ICE version.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_FLOW_PROPERTY")]
    public enum MM_EX_FLOW_PROPERTY
    {
        /// <summary>
        /// Values are explicit, so member order does not matter.
        /// </summary>
        MM_EX_FLOW_PROPERTY_PEER_LOCATION = 0x00041001,
        MM_EX_FLOW_PROPERTY_PEER_FEDERATION = 0x00041002,
        MM_EX_FLOW_PROPERTY_REMOTE_IP_ADDR = 0x00040403,
        MM_EX_FLOW_PROPERTY_FTURN_ENABLED = 0x00040804,
        MM_EX_FLOW_PROPERTY_AUTO_ACCEPT_EARLY_MEDIA = 0x00040805,
        MM_EX_FLOW_PROPERTY_SELF_DEVICE_CAPABILITY = 0x00041806,
        MM_EX_FLOW_PROPERTY_PEER_DEVICE_CAPABILITY = 0x00041807,
        MM_EX_FLOW_PROPERTY_BYPASS_STATE = 0x00041008,
        MM_EX_FLOW_PROPERTY_NEGOTIATED_ICE_VERSION = 0x00041009,
    }
}
