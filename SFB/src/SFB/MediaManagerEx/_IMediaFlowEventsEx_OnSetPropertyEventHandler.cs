/*
 * Declares the OnSetProperty delegate. The property value arrives as a VARIANT unmarshalled to
 * object, so handlers must check its runtime type, and the original operation context comes back
 * with it.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaFlowEventsEx_OnSetPropertyEventHandler")]
    public delegate void _IMediaFlowEventsEx_OnSetPropertyEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaFlowEx pEventSource, [In] MM_EX_FLOW_PROPERTY enPropertyId, [In, MarshalAs(UnmanagedType.Struct)] object vPropertyValue, [In, MarshalAs(UnmanagedType.Error)] int hrVal, [In, MarshalAs(UnmanagedType.Interface)] IMediaOperationContextEx pOriginalOperationContext);
}
