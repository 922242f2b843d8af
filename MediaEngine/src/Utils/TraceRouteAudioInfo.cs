/*
 * Wraps one audio trace-route hop, giving 0 or an empty address when the hop record is null, plus
 * a plain list type that holds these hops.
 */
using System.Collections.Generic;

namespace MediaEngine.Utils
{
    class TraceRouteAudioInfo : ITraceRouteAudioInfo
    {
        private MediaEngine.Model.CallTraceRouteAudioInfo info;
        public TraceRouteAudioInfo(MediaEngine.Model.CallTraceRouteAudioInfo trInfo)
        {
            this.info = trInfo;
        }
        public int Hop { get { return this.info != null ? this.info.Hop : 0; } }
        public string IPAddress { get { return this.info != null ? this.info.IPAddress : string.Empty; } }
        public int RTT { get { return this.info != null ? this.info.RTT : 0; } }
    }

    class TraceRouteAudioList : List<ITraceRouteAudioInfo>, ITraceRouteAudioList
    {
    }
}
