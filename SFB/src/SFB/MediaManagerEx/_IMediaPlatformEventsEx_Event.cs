/*
 * Exposes the five platform callbacks as .NET events, each typed by the delegate of the same name.
 * The ComEventInterface attribute links this interface to _IMediaPlatformEventsEx. Adding or
 * removing a handler then subscribes to or unsubscribes from the COM source without implementing
 * the dispatch interface.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaPlatformEventsEx_Event"), ComEventInterface(typeof(_IMediaPlatformEventsEx), typeof(_IMediaPlatformEventsEx))]
    public interface _IMediaPlatformEventsEx_Event
    {
        event _IMediaPlatformEventsEx_BandwidthChangeEventHandler BandwidthChange;

        event _IMediaPlatformEventsEx_DevicePnpEventEventHandler DevicePnpEvent;

        event _IMediaPlatformEventsEx_DevicePropertyChangedEventHandler DevicePropertyChanged;

        event _IMediaPlatformEventsEx_PairingStateChangedEventHandler PairingStateChanged;

        event _IMediaPlatformEventsEx_NetworkLocationChangedEventHandler NetworkLocationChanged;
    }
}
