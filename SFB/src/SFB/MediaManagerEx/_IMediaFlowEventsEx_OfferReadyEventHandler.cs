/*
 * Declares the OfferReady delegate. It receives the flow, an HRESULT marshalled as an int, and the
 * offer session data as a COM collection interface.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaFlowEventsEx_OfferReadyEventHandler")]
    public delegate void _IMediaFlowEventsEx_OfferReadyEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaFlowEx pSource, [In, MarshalAs(UnmanagedType.Error)] int hrVal, [In, MarshalAs(UnmanagedType.Interface)] IMediaCollectionEx pOfferSessionData);
}
