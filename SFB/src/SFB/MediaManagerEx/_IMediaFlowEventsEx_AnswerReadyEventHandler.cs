/*
 * Declares the AnswerReady delegate. hrVal is the HRESULT as an int, and the provisional flag and
 * the media parameter change value arrive with the answer session data.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaFlowEventsEx_AnswerReadyEventHandler")]
    public delegate void _IMediaFlowEventsEx_AnswerReadyEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaFlowEx pSource, [In, MarshalAs(UnmanagedType.Error)] int hrVal, [In] bool vbProvisional, [In, MarshalAs(UnmanagedType.Interface)] IMediaSessionDataEx pAnswerSessionData, [In] MM_EX_MEDIA_PARAMETER_CHANGE enMediaParameterChanges);
}
