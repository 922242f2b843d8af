/*
 * Streaming request payloads for a media source named by ID and FileName. They cover metadata with
 * a codec and frame duration, frames with a payload and timing, and an end marker.
 */
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.MediaSourceMethods
{
   // MediaSource RMEP Method Calls

    [RmepPayload(request = "IMediaSource_StreamingEnd")]
    public struct StreamingEnd
    {
        public string ID;
        public string FileName;
    }

    [RmepPayload(request = "IMediaSource_StreamingFrame")]
    public struct StreamingFrame
    {
        public string ID;
        public string FileName;
        /// <summary>
        /// length is an int carried separately from the payload string, and nothing here derives
        /// one from the other.
        /// </summary>
        public int length;
        public string payload;
        public double frameTime;
        public double frameCreationTime;
    }

    [RmepPayload(request = "IMediaSource_StreamingMetadata")]
    public struct StreamingMetadata
    {
        public string ID;
        public string FileName;
        public string codec;
        public int frameDuration;
    }
    
   
}
