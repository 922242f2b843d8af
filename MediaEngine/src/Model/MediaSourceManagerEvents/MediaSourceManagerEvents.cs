/*
 * Notifications for the source collection: creation carries MediaSourceAttributes, while removal
 * names the source by id and file name rather than by id alone.
 */
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.MediaSourceManagerEvents
{
    // IMediaSourceManager RMEP Events

    [RmepPayload(notify = "IMediaSourceManagerEvents_OnMediaSourceCreated")]
    public struct OnMediaSourceCreated
    {
        public MediaSourceAttributes mediaSource;
    }

    [RmepPayload(notify = "IMediaSourceManagerEvents_OnMediaSourceRemoved")]
    public struct OnMediaSourceRemoved
    {
        public string mediaSource_ID;
        public string mediaSource_FileName;
    }
}
