/*
 * Declares the HID OnEvent delegate, which takes the device, an event type enum value and the
 * event data as a read-only property collection interface.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaHidEventsEx_OnEventEventHandler")]
    public delegate void _IMediaHidEventsEx_OnEventEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaHidDeviceEx pSource, [In] MM_EX_HID_EVENT enEventType, [In, MarshalAs(UnmanagedType.Interface)] IMediaReadOnlyPropertyCollectionEx pEventData);
}
