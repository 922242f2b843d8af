/*
 * Device property changes numbered 0 to 3: system default audio device, system default
 * communication device, available endpoints, active endpoint.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_DEVICE_PROPERTY_CHANGE")]
    public enum MM_EX_DEVICE_PROPERTY_CHANGE
    {
        MM_EX_DPC_ISSYSTEMDEFAULTAUDIODEVICE,
        MM_EX_DPC_ISSYSTEMDEFAULTCOMMUNICATIONDEVICE,
        MM_EX_DPC_AVAILABLEAUDIOENDPOINTS,
        MM_EX_DPC_ACTIVEAUDIOENDPOINT,
    }
}
