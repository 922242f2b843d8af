using System;
using Newtonsoft.Json;

namespace MediaEngine.Model
{
    /// <summary>
    /// One hop of the audio trace-route; a row with Hop 0 or less carries no usable address or
    /// round-trip time.
    /// </summary>
    public class CallTraceRouteAudioInfo
    {
        public Int32 Hop;                                         // Hop index in last audio trace-route
        public String IPAddress;                                  // -- Valid when Hop > 0 only --
        public Int32 RTT;                                         // -- Valid when Hop > 0 only --
    }

    public class CallTraceRouteAudioList
    {
        /// <summary>
        /// Renamed in JSON to the class name, matching how the engine writes the list.
        /// </summary>
        [JsonProperty(PropertyName = "CallTraceRouteAudioList")]
        public System.Collections.Generic.List<CallTraceRouteAudioInfo> Items;
    }

    public class CallTraceRouteVideoInfo
    {
        public Int32 Hop;                                         // Hop index in last video trace-route
        public String IPAddress;                                  // -- Valid when Hop > 0 only --
        public Int32 RTT;                                         // -- Valid when Hop > 0 only --
    }

    public class CallTraceRouteVideoList
    {
        [JsonProperty(PropertyName = "CallTraceRouteVideoList")]
        public System.Collections.Generic.List<CallTraceRouteVideoInfo> Items;
    }

    public class CallSimulcastStreamInfo
    {
        public String Codec;                                      // Codec, e.g., "H264SC"
        public String CodecType;                                  // Type of media codec, e.g., "Video"
        public Int32 PriorityId;                                  // Priority ID
        /// <summary>
        /// Width and Height stay -1 until the stream is negotiated, so code doing size arithmetic
        /// must check for -1 first.
        /// </summary>
        public Int32 Width;                                       // Stream width (pixels), -1 if not available yet
        public Int32 Height;                                      // Stream height (pixels), -1 if not available yet
        public Double NominalFrameRate;                           // Nominal video of the stream in frames/second
        public Double NominalDataRate;                            // Nominal data rate over the wire (includes IP/UDP/RTP/STAP headers) in bits/second
        public Int32 MustInstances;                               // Number of "must have" instances
        public Int32 MayInstances;                                // Number of "may have" instances
        /// <summary>
        /// Ordering is inverted: a lower QualityLevel means better quality.
        /// </summary>
        public Int32 QualityLevel;                                // Integer representing the quality level of this stream (lower quality values offer better quality)
        public bool BaselineOnly;                                 // True if the stream should be received at the codec baseline.
        public Double ActualFrameRate;                            // Actual frame rate (frames/second)
        public Double ActualDataRate;                             // Actual data rate (bits/second)
    }

    public class CallSimulcastSessionInfo
    {
        /// <summary>
        /// As with the other lists, the JSON key is the class name, not Items.
        /// </summary>
        [JsonProperty(PropertyName = "CallSimulcastSessionInfo")]
        public System.Collections.Generic.List<CallSimulcastStreamInfo> Items;
        public Boolean SessionUsesSimulcast;                      // True if the session is using simulcast, False otherwise

    }


    /// <summary>
    /// Top-level record for one call, combining identification, timing, signaling, RTP, media and
    /// trace-route details in one object.
    /// </summary>
    public class CallInfo
    {
        /***  Call Identification  ***/
        public String               CallID;
        public DVCallType           Type;
        /***  Call Remote Information ***/
        public String               RemoteDisplayName;            // Remote endpoint display name
        public String               RemoteURL;                    // URL for remote endpoint
        public String               RemoteContact;                // Contact for remote endpoint
        /***  Call Local Information ***/
        public String               LocalDisplayName;             // Local endpoint display name
        public String               LocalURL;                     // URL for local endpoint
        /***  Call Time and Status  ***/
        public DateTime             StartTime;          
        public DateTime             AcceptTime;         
        public DateTime             EndTime;            
        public DVCallReasonCode     EndReasonCode;      
        /***  SIP Signaling Information  ***/
        public CallSignalingInfo    SignalingInfo;                // Signaling information for this call
        /***  RTP/RTCP Information for audio and video streams  ***/
        public CallRTPInfo          RTPInfo;
        /***  Media related stats  ***/
        public CallMediaInfo        MediaInfo;
        /***  Call Media Stream Information  ***/
        public CallSimulcastSessionInfo SimulcastSessionInfo;     // Information about codec, priorities, quality level and total instances used for simulcast
        /***  Trace Route Audio and Video Information  ***/
        public CallTraceRouteAudioList TraceRouteAudioList;
        public CallTraceRouteVideoList TraceRouteVideoList;
        /***  Call Conference Information  ***/
        public String               PreviousCallID;               // NULL if not in a conference
        /***  Call Transfer Information  ***/
        public Boolean              RemoteSupportsTransfer;       // "True" if the remote endpoint supports call transfer
        /***  Call VEC Information  ***/
        public Boolean              SynchronizationPending;       // "True" call has entered hold state, but signaling is not  
        /*** Call MetaData Information ***/
        public String               MetaData;                     // Meta data that wll be truncated to 512 characters if it is exceeded 
        public Boolean              Secured;                      // "True" if the call is secured with srtp/tls, "false" otherwise 

    }
}
