/*
 * Wraps one call's statistics in read-only views. The constructor picks the call's audio and video
 * RTP streams and builds from them per-media packet views, a combined view, and sent and received
 * resolution views. It also copies simulcast and trace-route entries into lists. Every view is
 * built once here and keeps references to the model objects, so later reads show whatever those
 * objects hold at that time.
 */
namespace MediaEngine.Utils
{
    public class NetworkInfo
    {
        public static readonly string NA = string.Empty;
        private MediaEngine.Model.CallInfo info;
        public NetworkInfo(MediaEngine.Model.CallInfo info)
        {
            this.info = info;
            MediaEngine.Model.CallRTPInfo rtpInfo = info.RTPInfo;
            MediaEngine.Model.CallRTPStreamInfo audio = null;
            MediaEngine.Model.CallRTPStreamInfo video = null;
            if (rtpInfo != null)
            {
                // If several streams share a media type, the last one wins; other media types are
                // ignored. A call without RTP info leaves both null, and the wrappers then report
                // zeros and empty codecs.
                foreach (MediaEngine.Model.CallRTPStreamInfo streamInfo in rtpInfo.Items)
                {
                    if (streamInfo.MediaType == "audio")
                    {
                        audio = streamInfo;
                    }
                    else if (streamInfo.MediaType == "video")
                    {
                        video = streamInfo;
                    }
                }
            }
            this.Audio = new PacketsInfo(audio);
            this.Video = new PacketsInfo(video);
            this.Total = new TotalInfo(audio, video);
            // The flag picks transmit dimensions for Sent and playback dimensions for Received.
            this.Sent = new ResolutionInfo(audio != null ? audio.CurrentSending : null, video != null ? video.CurrentSending : null, info.MediaInfo, true);
            this.Received = new ResolutionInfo(audio != null ? audio.CurrentReceiving : null, video != null ? video.CurrentReceiving : null, info.MediaInfo, false);
            // Simulcast stays null unless the session reports simulcast use and has an item list.
            // Each entry is given the list itself, so its participant count can consult
            // HasH264Codec across all entries.
            if (info.SimulcastSessionInfo != null && info.SimulcastSessionInfo.Items != null && info.SimulcastSessionInfo.SessionUsesSimulcast)
            {
                this.Simulcast = new SimulcastSessionInfo();
                for (int i = 0; i < info.SimulcastSessionInfo.Items.Count; i++)
                {
                    this.Simulcast.Add(new SimulcastInfo(this.Simulcast, info.SimulcastSessionInfo.Items[i]));
                }
            }
            else
            {
                this.Simulcast = null;
            }

            // Null when the source list or its items are missing; an empty source gives an empty
            // list, not null.
            if (info.TraceRouteAudioList != null && info.TraceRouteAudioList.Items != null)
            {
                this.TraceRouteAudio_List = new TraceRouteAudioList();
                for (int i = 0; i < info.TraceRouteAudioList.Items.Count; i++)
                {
                    this.TraceRouteAudio_List.Add(new TraceRouteAudioInfo(info.TraceRouteAudioList.Items[i]));
                }
            }
            else
            {
                this.TraceRouteAudio_List = null;
            }

            if (info.TraceRouteVideoList != null && info.TraceRouteVideoList.Items != null)
            {
                this.TraceRouteVideo_List = new TraceRouteVideoList();
                for (int i = 0; i < info.TraceRouteVideoList.Items.Count; i++)
                {
                    this.TraceRouteVideo_List.Add(new TraceRouteVideoInfo(info.TraceRouteVideoList.Items[i]));
                }
            }
            else
            {
                this.TraceRouteVideo_List = null;
            }
        }

        public IPacketsInfo Audio { get; protected set; }
        public IPacketsInfo Video { get; protected set; }
        public IPacketsInfo Total { get; protected set; }
        public IResolutionInfo Sent { get; protected set; }
        public IResolutionInfo Received { get; protected set; }
        public ISimulcastSessionInfo Simulcast { get; protected set; }
        public ITraceRouteAudioList TraceRouteAudio_List { get; protected set; }
        public ITraceRouteVideoList TraceRouteVideo_List { get; protected set; }

    }
}
