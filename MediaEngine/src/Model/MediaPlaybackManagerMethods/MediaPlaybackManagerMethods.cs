/*
 * Playback manager payloads: a reply that returns an ID string, and a removal request that names a
 * playback by mediaPlayback_ID.
 */
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.MediaPlaybackManagerMethods
{
    // MediaPlaybackManager RMEP Method Calls

    [RmepPayload(reply = "IMediaPlaybackManager_CreateMediaPlayback")]
    public struct CreateMediaPlaybackReply
    {
        public string ID;
    }

    [RmepPayload(request = "IMediaPlaybackManager_RemoveMediaPlayback")]
    public struct RemoveMediaPlayback
    {
        public string mediaPlayback_ID;
    }
}
