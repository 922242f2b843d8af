/*
 * Declares the NegotiationRequired delegate, whose only argument is the flow raising the callback,
 * passed as a COM interface.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaFlowEventsEx_NegotiationRequiredEventHandler")]
    public delegate void _IMediaFlowEventsEx_NegotiationRequiredEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaFlowEx pSource);
}
