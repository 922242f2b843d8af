/*
 * Notifications for the playback collection: creation carries the full MediaPlaybackAttributes,
 * while removal carries only mediaPlayback_ID, the same shape as the call-collection events.
 */
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.MediaPlaybackManagerEvents
{
    // IMediaPlaybackManager RMEP Events

    [RmepPayload(notify = "IMediaPlaybackManagerEvents_OnMediaPlaybackCreated")]
    public struct OnMediaPlaybackCreated
    {
        public MediaPlaybackAttributes mediaPlayback;
    }

    [RmepPayload(notify = "IMediaPlaybackManagerEvents_OnMediaPlaybackRemoved")]
    public struct OnMediaPlaybackRemoved
    {
        public string mediaPlayback_ID;
    }
}
