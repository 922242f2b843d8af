/*
 * Declares the NetworkLocationChanged delegate, which receives the platform and the location
 * information as a COM collection interface rather than a managed list.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaPlatformEventsEx_NetworkLocationChangedEventHandler")]
    public delegate void _IMediaPlatformEventsEx_NetworkLocationChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaPlatformEx pEventSource, [In, MarshalAs(UnmanagedType.Interface)] IMediaCollectionEx pLocationInfoCollection);
}
