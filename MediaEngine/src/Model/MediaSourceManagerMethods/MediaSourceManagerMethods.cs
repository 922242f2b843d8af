/*
 * The CreateMediaSource request and its reply share one message name and are told apart by the
 * attribute's request or reply property. Both carry an id and a file name.
 */
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.MediaSourceManagerMethods
{
    // MediaSourceManager RMEP Method Calls

    [RmepPayload(request = "IMediaSourceManager_CreateMediaSource")]
    public struct CreateMediaSource
    {
        public string id;
        public string filename;
    }

    [RmepPayload(reply = "IMediaSourceManager_CreateMediaSource")]
    public struct CreateMediaSourceReply
    {
        public string ID;
        public string FileName;
    }
}
