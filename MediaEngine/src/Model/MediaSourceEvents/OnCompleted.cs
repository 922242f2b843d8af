/*
 * Notification payload that names a media source by id and file name and adds a complete flag.
 */
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.MediaSourceEvents
{
    // IMediaSource RMEP Events

    [RmepPayload(notify = "IMediaSourceEvents_OnCompleted")]
    public struct OnCompleted
    {
        public string mediaSource_ID;
        public string mediaSource_FileName;
        public bool complete;
    }
}
