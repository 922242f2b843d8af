/*
 * Request payloads for one media playback. Each names the playback by ID and adds at most a
 * device, a loop flag or a media source.
 */
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.MediaPlaybackMethods
{
   // MediaPlayback RMEP Method Calls

    [RmepPayload(request = "IMediaPlayback_AddPlaybackDevice")]
    public struct AddPlaybackDevice
    {
        public string ID;
        public DVDeviceType? device_Type;
        public string device_UniqueId;
    }

    [RmepPayload(request = "IMediaPlayback_Loop")]
    public struct SetLoop
    {
        public string ID;
        public bool Loop;   
    }

    [RmepPayload(request = "IMediaPlayback_Play")]
    public struct Play
    {
        public string ID;
    }

    [RmepPayload(request = "IMediaPlayback_SetMediaSource")]
    public struct SetMediaSource
    {
        public string ID;
        /// <summary>
        /// The source is named by id and file name, the same pair that CreateMediaSourceReply
        /// returns.
        /// </summary>
        public string mediaSource_ID;
        public string mediaSource_FileName;
    }

    [RmepPayload(request = "IMediaPlayback_Stop")]
    public struct Stop
    {
        public string ID;
    }
   
}
