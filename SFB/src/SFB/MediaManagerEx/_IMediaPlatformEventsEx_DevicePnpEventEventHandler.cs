/*
 * Declares the DevicePnpEvent delegate, which receives the platform, the vbDeviceAdded flag and
 * the affected device as a COM interface pointer.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaPlatformEventsEx_DevicePnpEventEventHandler")]
    public delegate void _IMediaPlatformEventsEx_DevicePnpEventEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaPlatformEx pEventSource, [In] bool vbDeviceAdded, [In, MarshalAs(UnmanagedType.Interface)] IMediaDeviceEx pMediaDevice);
}
