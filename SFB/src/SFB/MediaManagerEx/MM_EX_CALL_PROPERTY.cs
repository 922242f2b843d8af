/*
 * Call property identifiers, each given an explicit hexadecimal value, so declaration order
 * affects nothing; editing a number changes which property a caller names.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_CALL_PROPERTY")]
    public enum MM_EX_CALL_PROPERTY
    {
        MM_EX_CALL_PROPERTY_PREFERRED_ADDRESS_TYPE = 0x00031001,
        MM_EX_CALL_PROPERTY_ENABLE_AEC = 0x00030802,
        MM_EX_CALL_PROPERTY_ENABLE_LONG_RANGE_SPEAKER_PHONE_OPTIMIZATION = 0x00030803,
        MM_EX_CALL_PROPERTY_PARTICIPANTS = 0x00031804,
    }
}
