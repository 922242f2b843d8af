/*
 * Declares the PairingStateChanged delegate. It supplies both the old and the new pairing state,
 * so a handler can react to the transition itself.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaPlatformEventsEx_PairingStateChangedEventHandler")]
    public delegate void _IMediaPlatformEventsEx_PairingStateChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaPlatformEx pEventSource, [In] MM_EX_VDI_PAIRING_STATE enOldState, [In] MM_EX_VDI_PAIRING_STATE enNewState);
}
