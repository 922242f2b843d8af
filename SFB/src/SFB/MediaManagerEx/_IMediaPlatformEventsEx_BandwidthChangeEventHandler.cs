/*
 * Declares the BandwidthChange delegate. It passes the platform, an unsigned id, and signed
 * bandwidth and window size values, with no MarshalAs conversion on the numbers.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaPlatformEventsEx_BandwidthChangeEventHandler")]
    public delegate void _IMediaPlatformEventsEx_BandwidthChangeEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaPlatformEx pEventSource, [In] uint ulId, [In] int lBandwidth, [In] int lWindowSize);
}
