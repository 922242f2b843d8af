/*
 * Declares the OnProcessAnswerDone delegate. The remote endpoint id arrives as a BSTR converted to
 * a managed string, next to an int HRESULT and two boolean flags.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaFlowEventsEx_OnProcessAnswerDoneEventHandler")]
    public delegate void _IMediaFlowEventsEx_OnProcessAnswerDoneEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaFlowEx pEventSource, [In] bool bProvisional, [In, MarshalAs(UnmanagedType.BStr)] string bstrRemoteEndpointId, [In, MarshalAs(UnmanagedType.Error)] int hrVal, [In] bool vbAccepted);
}
