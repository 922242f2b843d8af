namespace MediaEngine.Model
{
    public class MediaSourceAttributes
    {
        // Implements MediaSource 
        public string               ID;                   // ID of the media source
        public string               FileName;             // Underlying file name
        /// <summary>
        /// Frame duration is in microseconds, e.g. 33,333 is about 30 frames/second.
        /// </summary>
        public int                  FrameDuration;        // Duration of each frame in the underlying source (usec)
        public bool                 Complete;             // True if media source playback is complete
    }
    public class MediaSourceManagerAttributes
    {
        // Implements MediaSourceManager
    }
}
