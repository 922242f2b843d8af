/*
 * Declares the OnCompleteNegotiationDone delegate, which carries the flow, a negotiation status
 * enum value and an HRESULT marshalled to a plain int.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaFlowEventsEx_OnCompleteNegotiationDoneEventHandler")]
    public delegate void _IMediaFlowEventsEx_OnCompleteNegotiationDoneEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaFlowEx pEventSource, [In] MM_EX_NEGOTIATION_STATUS enStatus, [In, MarshalAs(UnmanagedType.Error)] int hrVal);
}
