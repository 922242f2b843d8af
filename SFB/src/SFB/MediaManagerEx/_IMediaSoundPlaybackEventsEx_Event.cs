/*
 * Exposes OnPlaybackCompleted as a .NET event. The ComEventInterface mapping lets handlers
 * subscribe to _IMediaSoundPlaybackEventsEx without implementing that dispatch interface
 * themselves.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaSoundPlaybackEventsEx_Event"), ComEventInterface(typeof(_IMediaSoundPlaybackEventsEx), typeof(_IMediaSoundPlaybackEventsEx))]
    public interface _IMediaSoundPlaybackEventsEx_Event
    {
        event _IMediaSoundPlaybackEventsEx_OnPlaybackCompletedEventHandler OnPlaybackCompleted;
    }
}
