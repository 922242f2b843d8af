/*
 * Notification payload that carries only the mediaPlayback_ID of the playback it concerns.
 */
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.MediaPlaybackEvents
{
    // IMediaPlayback Events

    [RmepPayload(notify = "IMediaPlaybackEvents_OnPlaybackCompleted")]
    public struct OnPlaybackCompleted
    {
        public string mediaPlayback_ID;
    }

}
