/*
 * Declares the DevicePropertyChanged delegate. It receives the platform, the device and which
 * property changed. The old and new values arrive as VARIANTs unmarshalled to object, so handlers
 * must inspect their runtime types.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaPlatformEventsEx_DevicePropertyChangedEventHandler")]
    public delegate void _IMediaPlatformEventsEx_DevicePropertyChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaPlatformEx pEventSource, [In, MarshalAs(UnmanagedType.Interface)] IMediaDeviceEx pMediaDevice, [In] MM_EX_DEVICE_PROPERTY_CHANGE enProperty, [In, MarshalAs(UnmanagedType.Struct)] object vOldValue, [In, MarshalAs(UnmanagedType.Struct)] object vNewValue);
}
