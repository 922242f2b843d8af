/*
 * Declares the ChannelCreated callback delegate. Its TypeIdentifier attribute makes it
 * type-equivalent to the same embedded interop type in other assemblies.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaFlowEventsEx_ChannelCreatedEventHandler")]
    public delegate void _IMediaFlowEventsEx_ChannelCreatedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaFlowEx pSource, [In, MarshalAs(UnmanagedType.Interface)] IMediaChannelEx pChannel);
}
