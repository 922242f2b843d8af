namespace MediaEngine.Utils
{
    /// <summary>
    /// One hop of a video trace route; an absent hop reads as zero and empty text.
    /// </summary>
    class TraceRouteVideoInfo : ITraceRouteVideoInfo
    {
        private MediaEngine.Model.CallTraceRouteVideoInfo info;
        public TraceRouteVideoInfo(MediaEngine.Model.CallTraceRouteVideoInfo trInfo)
        {
            this.info = trInfo;
        }
        public int Hop { get { return this.info != null ? this.info.Hop : 0; } }
        public string IPAddress { get { return this.info != null ? this.info.IPAddress : string.Empty; } }
        public int RTT { get { return this.info != null ? this.info.RTT : 0; } }
    }
}
