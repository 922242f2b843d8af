namespace MediaEngine.Model
{
    public class MediaPlaybackAttributes
    {
        // Implements MediaPlayback
        public string               ID;                   // ID of the media playback
        /// <summary>
        /// True loops the source; false plays it once.
        /// </summary>
        public bool                 Loop;                 // Play or loop source?
    }

    public class MediaPlaybackManagerAttributes
    {
        // Implements MediaPlaybackManager
    }
}
