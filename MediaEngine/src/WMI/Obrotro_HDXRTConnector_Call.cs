/*
 * Publishes the state and statistics of one media call as a WMI instance class. An instance built
 * from a MediaCall keeps that call, and each UpdateCallInfo run reads it again. It takes the
 * state, devices and CallInfo, builds a NetworkInfo from the CallInfo, and fills the per-medium
 * and total loss, lateness, jitter, data-rate, codec and resolution fields from it. The same run
 * rebuilds the simulcast and trace route lists as new child instances that carry this call's
 * RTC_ClientID. CopyFrom lets a second instance take a snapshot of all fields and list entries. An
 * instance built without a call is filled only through CopyFrom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Management;
using System.Management.Instrumentation;
using MediaEngine.Model;
using MediaEngine.Utils;

namespace MediaEngine.WMI
{
  // Instrumentation for monitoring HDX RealTime connector call.
  
  [InstrumentationClass(InstrumentationType.Instance)]
  public class Obrotro_HDXRTConnector_Call 
  {
      #region instrumentation interfaces

      /// <summary>
      /// This class sets this field only in CopyFrom. UpdateCallInfo hands its current value to
      /// every child it builds, so it must be set before an update for the children to carry it.
      /// </summary>
      public string RTC_ClientID;
      public string Call_ID;
      /// <summary>
      /// Holds the text of call.OfferAnswerState; ToString removes "DVMCOAS_" from it for display.
      /// </summary>
      public string Call_OfferAnswerState;
      public string Video_Mode;
      public string Audio_Mode;

      /// <summary>
      /// Holds CallInfo.LocalURL only when UpdateCallInfo is told to unmask user data; otherwise it
      /// holds the placeholder "Local User" (and the remote field holds "Remote User").
      /// </summary>
      public string Call_LocalURL;

      public string Call_RemoteURL;

      public string Audio_CaptureDevice_UniqueId;

      public string Audio_CaptureDevice_Name;

      public string Audio_PlaybackDevice_UniqueId;

      public string Audio_PlaybackDevice_Name;

      public string Video_CaptureDevice_UniqueId;

      public string Video_CaptureDevice_Name;


      // Receive
      public double Audio_Receive_PacketsLost_Percent;

      public double Video_Receive_PacketsLost_Percent;

      public double Total_Receive_PacketsLost_Percent;

      /// <summary>
      /// Raw lost-packet counts, kept beside the percentages above; both come from the matching
      /// Audio, Video and Total groups of NetworkInfo.
      /// </summary>
      public UInt64 Audio_Receive_PacketsLost;

      public UInt64 Video_Receive_PacketsLost;

      public UInt64 Total_Receive_PacketsLost;

      // Send
      public double Audio_Send_PacketsLost_Percent;

      public double Video_Send_PacketsLost_Percent;

      public double Total_Send_PacketsLost_Percent;

      public UInt64 Audio_Send_PacketsLost;

      public UInt64 Video_Send_PacketsLost;

      public UInt64 Total_Send_PacketsLost;

      /// <summary>
      /// The late, dropped and skipped-frame values are copied from NetworkInfo's PacketsLate,
      /// PacketsDropped and FramesSkipped with no scaling here.
      /// </summary>
      public double Audio_Receive_LatePackets_Percent;

      public double Video_Receive_LatePackets_Percent;

      public double Total_Receive_LatePackets_Percent;

      public double Audio_Receive_DroppedPackets_Percent;

      public double Video_Receive_DroppedPackets_Percent;

      public double Total_Receive_DroppedPackets_Percent;

      public double Audio_Receive_SkippedFrames_Percent;

      public double Video_Receive_SkippedFrames_Percent;

      public double Total_Receive_SkippedFrames_Percent;


      /// <summary>
      /// Jitter buffer sizes are kept per medium only; there is no total field for them.
      /// </summary>
      public int Audio_Receive_JitterBufferSize_ms;

      public int Video_Receive_JitterBufferSize_ms;

      public int Audio_Send_AverageDataRate_Kbps ;

      public int Video_Send_AverageDataRate_Kbps;

      public int Total_Send_AverageDataRate_Kbps;

      public int Audio_Receive_AverageDataRate_Kbps;

      public int Video_Receive_AverageDataRate_Kbps;

      public int Total_Receive_AverageDataRate_Kbps;


      /// <summary>
      /// While the call has simulcast streams, the send-side video frame rate, resolution, limit
      /// and codec are set to 0 or an empty string, and the per-stream details go to Simulcast_Info
      /// instead.
      /// </summary>
      public double Video_Send_FrameRate;

      public double Video_Receive_FrameRate;

      /// <summary>
      /// Written as "width x height", so 1280 and 720 give "1280 x 720"; the field is empty when
      /// both dimensions are 0.
      /// </summary>
      public string Video_Send_Resolution;

      public string Video_Receive_Resolution;

      /// <summary>
      /// Holds the name of the ResolutionConstraint that applies, or an empty string when it is
      /// None.
      /// </summary>
      public string Video_Send_LimitedBy;

      public string Video_Receive_LimitedBy;

      /// <summary>
      /// Holds the codec name, then a space and the codec type string when both are non-empty.
      /// </summary>
      public string Video_Send_Codec;

      public string Video_Receive_Codec;

      public string Audio_Send_Codec;

      public string Audio_Receive_Codec;

      public bool Audio_Mute;

      /// <summary>
      /// Set from WMISessionIDKey.Instance at construction, or from the source in CopyFrom;
      /// UpdateCallInfo never changes them.
      /// </summary>
      public int SessionID;
      public string SessionKey;
      public bool Supported;

      #region handle for lists
      /// <summary>
      /// The three lists are marked IgnoreMember, so they stay out of this class's published WMI
      /// members. UpdateCallInfo rebuilds them and CopyFrom refills them.
      /// </summary>
      [IgnoreMember]
      public List<Obrotro_HDXRTConnector_Simulcast_Stream> Simulcast_Info = new List<Obrotro_HDXRTConnector_Simulcast_Stream>();
      [IgnoreMember]
      public List<Obrotro_HDXConnector_TraceRoute_Audio> TraceRoute_Audio_List = new List<Obrotro_HDXConnector_TraceRoute_Audio>();
      [IgnoreMember]
      public List<Obrotro_HDXConnector_TraceRoute_Video> TraceRoute_Video_List = new List<Obrotro_HDXConnector_TraceRoute_Video>();

      #endregion handle for lists
      #endregion instrumentation interfaces

      #region private variables

      // hold a reference to the actual media call
      private MediaCall call = null;

      #endregion

      #region public methods
      /// <summary>
      /// Leaves call null, so UpdateCallInfo returns at once; only CopyFrom can fill this instance.
      /// </summary>
      internal Obrotro_HDXRTConnector_Call()
      {
          SessionID = WMISessionIDKey.Instance.SessionID;
          SessionKey = WMISessionIDKey.Instance.SessionKey;
          Supported = WMISessionIDKey.Instance.Supported;
      }
      /// <summary>
      /// Keeps the call for later UpdateCallInfo runs. Only Call_ID is taken now, and every
      /// statistic stays at its default until the first update.
      /// </summary>
      internal Obrotro_HDXRTConnector_Call(MediaCall call)
      {
          this.call = call;
          Call_ID = call.CallID;
          SessionID = WMISessionIDKey.Instance.SessionID;
          SessionKey = WMISessionIDKey.Instance.SessionKey;
          Supported = WMISessionIDKey.Instance.Supported;
      }

      /// <summary>
      /// A null source leaves this instance unchanged. Session values come from the source, not the
      /// singleton. The private call reference is not copied, so a copy still cannot update itself.
      /// </summary>
      internal void CopyFrom(Obrotro_HDXRTConnector_Call obj)
      {
          if (obj == null)
          {
              return;
          }
      
          RTC_ClientID = obj.RTC_ClientID ;
          Call_ID = obj.Call_ID;
          Call_OfferAnswerState = obj.Call_OfferAnswerState;
          Video_Mode = obj.Video_Mode;
          Audio_Mode = obj.Audio_Mode;
          Call_LocalURL = obj.Call_LocalURL;
          Call_RemoteURL = obj.Call_RemoteURL;
          Audio_CaptureDevice_UniqueId = obj.Audio_CaptureDevice_UniqueId;
          Audio_CaptureDevice_Name = obj.Audio_CaptureDevice_Name;
          Audio_PlaybackDevice_UniqueId = obj.Audio_PlaybackDevice_UniqueId;
          Audio_PlaybackDevice_Name = obj.Audio_PlaybackDevice_Name;
          Video_CaptureDevice_UniqueId = obj.Video_CaptureDevice_UniqueId;
          Video_CaptureDevice_Name = obj.Video_CaptureDevice_Name;
          Audio_Receive_PacketsLost_Percent = obj.Audio_Receive_PacketsLost_Percent;
          Video_Receive_PacketsLost_Percent = obj.Video_Receive_PacketsLost_Percent;
          Total_Receive_PacketsLost_Percent = obj.Total_Receive_PacketsLost_Percent;
          Audio_Receive_PacketsLost = obj.Audio_Receive_PacketsLost;
          Video_Receive_PacketsLost = obj.Video_Receive_PacketsLost;
          Total_Receive_PacketsLost = obj.Total_Receive_PacketsLost;
          Audio_Send_PacketsLost_Percent = obj.Audio_Send_PacketsLost_Percent;
          Video_Send_PacketsLost_Percent = obj.Video_Send_PacketsLost_Percent;
          Total_Send_PacketsLost_Percent = obj.Total_Send_PacketsLost_Percent;
          Audio_Send_PacketsLost = obj.Audio_Send_PacketsLost;
          Video_Send_PacketsLost = obj.Video_Send_PacketsLost;
          Total_Send_PacketsLost = obj.Total_Send_PacketsLost;
          Audio_Receive_LatePackets_Percent = obj.Audio_Receive_LatePackets_Percent;
          Video_Receive_LatePackets_Percent = obj.Video_Receive_LatePackets_Percent;
          Total_Receive_LatePackets_Percent = obj.Total_Receive_LatePackets_Percent;
          Audio_Receive_DroppedPackets_Percent = obj.Audio_Receive_DroppedPackets_Percent;
          Video_Receive_DroppedPackets_Percent = obj.Video_Receive_DroppedPackets_Percent;
          Total_Receive_DroppedPackets_Percent = obj.Total_Receive_DroppedPackets_Percent;
          Audio_Receive_SkippedFrames_Percent = obj.Audio_Receive_SkippedFrames_Percent;
          Video_Receive_SkippedFrames_Percent = obj.Video_Receive_SkippedFrames_Percent;
          Total_Receive_SkippedFrames_Percent = obj.Total_Receive_SkippedFrames_Percent;
          Audio_Receive_JitterBufferSize_ms = obj.Audio_Receive_JitterBufferSize_ms;
          Video_Receive_JitterBufferSize_ms = obj.Video_Receive_JitterBufferSize_ms;
          Audio_Send_AverageDataRate_Kbps = obj.Audio_Send_AverageDataRate_Kbps;
          Video_Send_AverageDataRate_Kbps = obj.Video_Send_AverageDataRate_Kbps;
          Total_Send_AverageDataRate_Kbps = obj.Total_Send_AverageDataRate_Kbps;
          Audio_Receive_AverageDataRate_Kbps = obj.Audio_Receive_AverageDataRate_Kbps;
          Video_Receive_AverageDataRate_Kbps = obj.Video_Receive_AverageDataRate_Kbps;
          Total_Receive_AverageDataRate_Kbps = obj.Total_Receive_AverageDataRate_Kbps;
          Video_Send_FrameRate = obj.Video_Send_FrameRate;
          Video_Receive_FrameRate = obj.Video_Receive_FrameRate;
          Video_Send_Resolution = obj.Video_Send_Resolution;
          Video_Receive_Resolution = obj.Video_Receive_Resolution;
          Video_Send_LimitedBy = obj.Video_Send_LimitedBy;
          Video_Receive_LimitedBy = obj.Video_Receive_LimitedBy;
          Video_Send_Codec = obj.Video_Send_Codec;
          Video_Receive_Codec = obj.Video_Receive_Codec;
          Audio_Send_Codec = obj.Audio_Send_Codec;
          Audio_Receive_Codec = obj.Audio_Receive_Codec;
          Audio_Mute = obj.Audio_Mute;
          SessionID = obj.SessionID;
          SessionKey = obj.SessionKey;
          Supported = obj.Supported;

          // Each list is cleared and refilled with the source's own child objects, so both
          // instances refer to the same children. A later update on the source creates new
          // children for the source's lists and leaves this instance's entries as they were.
          Simulcast_Info.Clear();
          foreach (Obrotro_HDXRTConnector_Simulcast_Stream s in obj.Simulcast_Info)
          {
              Simulcast_Info.Add(s);
          }

          TraceRoute_Audio_List.Clear();
          foreach (Obrotro_HDXConnector_TraceRoute_Audio t in obj.TraceRoute_Audio_List)
          {
              TraceRoute_Audio_List.Add(t);
          }

          TraceRoute_Video_List.Clear();
          foreach (Obrotro_HDXConnector_TraceRoute_Video t in obj.TraceRoute_Video_List)
          {
              TraceRoute_Video_List.Add(t);
          }

      }


      /// <summary>
      /// The flag decides whether the real local and remote URLs are published or replaced by
      /// placeholders. Without a call, nothing changes.
      /// </summary>
      internal void UpdateCallInfo(bool bUnmaskUserSpecificWMIData)
      {
          if (call == null)
          {
              return;
          }
         
          Call_ID = call.CallID;
          Call_OfferAnswerState = call.OfferAnswerState.ToString();
          Video_Mode = call.VideoMode.ToString();
          Audio_Mode = call.AudioMode.ToString();
          // Device fields are written only when that device exists. If a device goes away, its
          // last ID and name stay here rather than being cleared.
          if (call.AudioCaptureDevice != null)
          {
              Audio_CaptureDevice_UniqueId = call.AudioCaptureDevice.UniqueId;
              Audio_CaptureDevice_Name = call.AudioCaptureDevice.Name;
          }
          if (call.AudioPlaybackDevice != null)
          {
              Audio_PlaybackDevice_UniqueId = call.AudioPlaybackDevice.UniqueId;
              Audio_PlaybackDevice_Name = call.AudioPlaybackDevice.Name;
          }
          if (call.VideoCaptureDevice != null)
          {
              Video_CaptureDevice_UniqueId = call.VideoCaptureDevice.UniqueId;
              Video_CaptureDevice_Name = call.VideoCaptureDevice.Name;
          }
          
          // A missing CallInfo is replaced by a new, empty one, so the URL reads and the
          // NetworkInfo construction below still get an object.
          CallInfo ci = call.CallInfo != null ? call.CallInfo : new CallInfo();

          if (bUnmaskUserSpecificWMIData)
          {
              Call_LocalURL = ci.LocalURL;
              Call_RemoteURL = ci.RemoteURL;
          }
          else
          {
              Call_LocalURL = "Local User";
              Call_RemoteURL = "Remote User";
          }

          // Every statistic, codec, resolution and list below is read from this NetworkInfo built
          // from ci.
          NetworkInfo newInfo = new NetworkInfo(ci);

          // Simulcast counts as active only when the list exists and has at least one entry; an
          // empty list is treated the same as no list.
          bool bSimulcast = newInfo.Simulcast != null && newInfo.Simulcast.Count > 0;
          // Receive
          Audio_Receive_PacketsLost_Percent = newInfo.Audio.ReceivePacketLoss;
          Video_Receive_PacketsLost_Percent = newInfo.Video.ReceivePacketLoss;
          Total_Receive_PacketsLost_Percent = newInfo.Total.ReceivePacketLoss;
          Audio_Receive_PacketsLost = newInfo.Audio.ReceivePacketsLost;
          Video_Receive_PacketsLost = newInfo.Video.ReceivePacketsLost;
          Total_Receive_PacketsLost = newInfo.Total.ReceivePacketsLost;
          Audio_Send_PacketsLost_Percent = newInfo.Audio.SendPacketLoss;
          Video_Send_PacketsLost_Percent = newInfo.Video.SendPacketLoss;
          Total_Send_PacketsLost_Percent = newInfo.Total.SendPacketLoss;
          Audio_Send_PacketsLost = newInfo.Audio.SendPacketsLost;
          Video_Send_PacketsLost = newInfo.Video.SendPacketsLost;
          Total_Send_PacketsLost = newInfo.Total.SendPacketsLost;
          Audio_Receive_LatePackets_Percent = newInfo.Audio.PacketsLate;
          Video_Receive_LatePackets_Percent = newInfo.Video.PacketsLate;
          Total_Receive_LatePackets_Percent = newInfo.Total.PacketsLate;
          Audio_Receive_DroppedPackets_Percent = newInfo.Audio.PacketsDropped;
          Video_Receive_DroppedPackets_Percent = newInfo.Video.PacketsDropped;
          Total_Receive_DroppedPackets_Percent = newInfo.Total.PacketsDropped;
          Audio_Receive_SkippedFrames_Percent = newInfo.Audio.FramesSkipped;
          Video_Receive_SkippedFrames_Percent = newInfo.Video.FramesSkipped;
          Total_Receive_SkippedFrames_Percent = newInfo.Total.FramesSkipped;
          Audio_Receive_JitterBufferSize_ms = newInfo.Audio.JitterBufferSize;
          Video_Receive_JitterBufferSize_ms = newInfo.Video.JitterBufferSize;
          Audio_Send_AverageDataRate_Kbps = newInfo.Audio.DataSendSpeed;
          Video_Send_AverageDataRate_Kbps = newInfo.Video.DataSendSpeed;
          Total_Send_AverageDataRate_Kbps = newInfo.Total.DataSendSpeed;
          Audio_Receive_AverageDataRate_Kbps = newInfo.Audio.DataReceivedSpeed;
          Video_Receive_AverageDataRate_Kbps = newInfo.Video.DataReceivedSpeed;
          Total_Receive_AverageDataRate_Kbps = newInfo.Total.DataReceivedSpeed;
          // With simulcast active, the single send frame rate is reported as 0.
          Video_Send_FrameRate = !bSimulcast ? newInfo.Sent.VideoFrameRate : 0;
          Video_Receive_FrameRate = newInfo.Received.VideoFrameRate;
          // The text appears when either dimension is positive: width 640 with height 0 gives "640
          // x 0", but 0 and 0 give an empty string.
          Video_Send_Resolution = !bSimulcast && (newInfo.Sent.VideoResolutionWidth > 0 || newInfo.Sent.VideoResolutionHeight > 0) ?
              string.Format("{0} x {1}", newInfo.Sent.VideoResolutionWidth, newInfo.Sent.VideoResolutionHeight) : string.Empty;
          Video_Receive_Resolution = newInfo.Received.VideoResolutionWidth > 0 || newInfo.Received.VideoResolutionHeight > 0 ?
              string.Format("{0} x {1}", newInfo.Received.VideoResolutionWidth, newInfo.Received.VideoResolutionHeight) : string.Empty;
          // An empty string stands for ResolutionConstraintType.None and is also used for any send
          // constraint while simulcast is active.
          Video_Send_LimitedBy = !bSimulcast && (newInfo.Sent.ResolutionConstraint) != ResolutionConstraintType.None ? newInfo.Sent.ResolutionConstraint.ToString() : string.Empty;
          Video_Receive_LimitedBy = (newInfo.Received.ResolutionConstraint) != ResolutionConstraintType.None ? newInfo.Received.ResolutionConstraint.ToString() : string.Empty;

          string sent_codec = newInfo.Sent.VideoCodec;
          // The type string is added only to a non-empty codec name, so a null or empty codec
          // stays as it is.
          if (!string.IsNullOrEmpty(sent_codec) && !string.IsNullOrEmpty(newInfo.Sent.VideoCodecType.getCodecTypeString()))
          {
              sent_codec = sent_codec + " " + newInfo.Sent.VideoCodecType.getCodecTypeString();
          }

          string receive_codec = newInfo.Received.VideoCodec;
          if (!string.IsNullOrEmpty(receive_codec) && !string.IsNullOrEmpty(newInfo.Received.VideoCodecType.getCodecTypeString()))
          {
              receive_codec = receive_codec + " " + newInfo.Received.VideoCodecType.getCodecTypeString();
          }

          // Only the send codec is blanked during simulcast; the receive codec is always
          // published.
          Video_Send_Codec = !bSimulcast ? sent_codec : string.Empty;
          Video_Receive_Codec = receive_codec;

          // Simulcast has no effect on the audio codecs.
          Audio_Send_Codec =  newInfo.Sent.AudioCodec;
          Audio_Receive_Codec = newInfo.Received.AudioCodec ;

          Audio_Mute = call.MuteAudioCapture;              
          #region Simulcast Update
          // The list is cleared before it is refilled, so if NetworkInfo has no simulcast list the
          // published list becomes empty rather than keeping old entries.
          Simulcast_Info.Clear();
          if (newInfo.Simulcast != null)
          {
              foreach (ISimulcastInfo item in newInfo.Simulcast )
              {
                  // The child's constructor does not set RTC_ClientID, so the initializer copies
                  // this call's value into it.
                  Obrotro_HDXRTConnector_Simulcast_Stream instance = new Obrotro_HDXRTConnector_Simulcast_Stream(call, item)
                  {
                      RTC_ClientID = RTC_ClientID
                  };
                  Simulcast_Info.Add(instance);
              }
          }

          #endregion

          #region TraceRoute Audio
          // Cleared first, for the same reason as the simulcast list: when there are no trace
          // route entries, none from an earlier update remain.
          TraceRoute_Audio_List.Clear();

          if (newInfo.TraceRouteAudio_List != null)
          {
              foreach (ITraceRouteAudioInfo item in newInfo.TraceRouteAudio_List)
              {
                  Obrotro_HDXConnector_TraceRoute_Audio instance = new Obrotro_HDXConnector_TraceRoute_Audio(call, item)
                  {
                      RTC_ClientID = RTC_ClientID
                  };
                  TraceRoute_Audio_List.Add(instance);
              }
          }

          #endregion TraceRoute Audio

          #region TraceRoute Video
          TraceRoute_Video_List.Clear();
          if (newInfo.TraceRouteVideo_List != null)
          {
              foreach (ITraceRouteVideoInfo item in newInfo.TraceRouteVideo_List)
              {
                  // Video hops are built the same way as audio hops, each one taking this call's
                  // RTC_ClientID.
                  Obrotro_HDXConnector_TraceRoute_Video instance = new Obrotro_HDXConnector_TraceRoute_Video(call, item)
                  {
                      RTC_ClientID = RTC_ClientID
                  };
                  TraceRoute_Video_List.Add(instance);
              }
          }

          #endregion TraceRoute Video
      }

      /// <summary>
      /// Builds a log line that lists how many entries each list holds, not what they contain.
      /// Every "DVMCOAS_" is removed from the state, and a null state prints as empty.
      /// </summary>
      public override string ToString()
      {
          StringBuilder strBuilder = new StringBuilder();
          string state = Call_OfferAnswerState != null ? Call_OfferAnswerState.Replace("DVMCOAS_", "") : string.Empty;
          strBuilder.AppendFormat("CallID: {0}, OfferAnswerState: {1},  VideoMode: {2}, AudioMode: {3}, Simulcast Streams: {4}, TraceRoute Audio entries: {5}, TraceRoute Video entries: {6}, SessionID: {7}, SessionKey: {8}, Supported: {9}", Call_ID, state, Video_Mode, Audio_Mode, Simulcast_Info.Count, TraceRoute_Audio_List.Count, TraceRoute_Video_List.Count, SessionID, SessionKey, Supported);
          return strBuilder.ToString();
      }
      #endregion
  }
}
