/*
 * Declares the ConnectivityChanged delegate, which receives the raising flow plus two plain
 * booleans for the connected and lossless mode states.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaFlowEventsEx_ConnectivityChangedEventHandler")]
    public delegate void _IMediaFlowEventsEx_ConnectivityChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaFlowEx pSource, [In] bool vbConnected, [In] bool vbLosslessMode);
}
