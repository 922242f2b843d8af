/*
 * Declares the OnPlaybackCompleted delegate, whose only argument is the playback object that
 * raised the callback, passed as a COM interface.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaSoundPlaybackEventsEx_OnPlaybackCompletedEventHandler")]
    public delegate void _IMediaSoundPlaybackEventsEx_OnPlaybackCompletedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaSoundPlaybackEx pMediaSoundPlayback);
}
