/*
 * Publishes one simulcast stream of a call as a WMI instance class. The call class creates one for
 * each ISimulcastInfo entry during its update, passing the MediaCall for its ID, and sets
 * RTC_ClientID through an object initializer. The constructor turns the stream's codec, size,
 * frame rates, bit rates, quality level and participant count into published fields. It also
 * copies the session values from WMISessionIDKey.Instance. CopyFrom copies every field from
 * another instance, and ToString writes them all as one log line.
 */
using System;
using System.Text;
using System.Management;
using System.Management.Instrumentation;
using MediaEngine.Model;
using MediaEngine.Utils;

namespace MediaEngine.WMI
{
    /// <summary>
    /// Instrumentation for monitoring a simulcast stream of an HDX RealTime connector call.
    /// </summary>
    [InstrumentationClass(InstrumentationType.Instance)]
    public class Obrotro_HDXRTConnector_Simulcast_Stream
    {
        #region instrumentation interfaces
        /// <summary>
        /// Neither constructor sets this; the creating call or CopyFrom supplies it.
        /// </summary>
        public string RTC_ClientID  ;

        public string Call_ID;

        public string Stream_Codec;

        public string Stream_Resolution;

        public double Stream_NominalFrameRate ;

        public double Stream_ActualFrameRate ;

        public Int32 Stream_NominalBitRate ;

        public Int32 Stream_ActualBitRate ;

        /// <summary>
        /// Filled from the stream's QualityLevel, which ToString also labels QualityLevel.
        /// </summary>
        public Int32 Stream_FECLevel ;

        /// <summary>
        /// Filled from the stream's Participants count.
        /// </summary>
        public Int32 Stream_Viewers ;

        public int SessionID;
        public string SessionKey;
        public bool Supported;
        #endregion instrumentation interfaces

        #region public method
        internal Obrotro_HDXRTConnector_Simulcast_Stream()
        {
            SessionID = WMISessionIDKey.Instance.SessionID;
            SessionKey = WMISessionIDKey.Instance.SessionKey;
            Supported = WMISessionIDKey.Instance.Supported;   
        }

        internal Obrotro_HDXRTConnector_Simulcast_Stream(MediaCall call, ISimulcastInfo simulcast)
        {
            Call_ID = call.CallID;
            Stream_Codec = simulcast.Codec;
            // The codec type string is added with a space only when both it and the codec name are
            // non-empty; otherwise the bare codec name (possibly null) stays.
            if (!string.IsNullOrEmpty(Stream_Codec) && !string.IsNullOrEmpty(simulcast.CodecType.getCodecTypeString()))
            {
                Stream_Codec = Stream_Codec + " " + simulcast.CodecType.getCodecTypeString();
            }
            // The resolution text is always written, so a stream of 0 by 0 shows "0 x 0". The
            // call's own resolution fields are left empty in that case instead.
            Stream_Resolution = string.Format("{0} x {1}", simulcast.ResolutionWidth, simulcast.ResolutionHeight);
            Stream_NominalFrameRate = simulcast.NominalFrameRate;
            Stream_ActualFrameRate = simulcast.ActualFrameRate;

            // Nominal and actual bit rates are stored as given, with no unit conversion here.
            Stream_NominalBitRate = simulcast.NominalBitRate;
            Stream_ActualBitRate = simulcast.ActualBitRate;

            Stream_FECLevel = simulcast.QualityLevel;
            Stream_Viewers = simulcast.Participants;

            SessionID = WMISessionIDKey.Instance.SessionID;
            SessionKey = WMISessionIDKey.Instance.SessionKey;
            Supported = WMISessionIDKey.Instance.Supported;   
        }

        /// <summary>
        /// A null source leaves this instance unchanged; otherwise every field, including
        /// RTC_ClientID and the session values, is overwritten.
        /// </summary>
        internal void CopyFrom(Obrotro_HDXRTConnector_Simulcast_Stream obj)
        {
            if (obj == null)
            {
                return;
            }

            RTC_ClientID = obj.RTC_ClientID ;
            Call_ID = obj.Call_ID;
            Stream_Codec = obj.Stream_Codec;
            Stream_Resolution = obj.Stream_Resolution;
            Stream_NominalFrameRate = obj.Stream_NominalFrameRate ;
            Stream_ActualFrameRate = obj.Stream_ActualFrameRate ;
            Stream_NominalBitRate = obj.Stream_NominalBitRate ;
            Stream_ActualBitRate = obj.Stream_ActualBitRate ;
            Stream_FECLevel = obj.Stream_FECLevel ;
            Stream_Viewers = obj.Stream_Viewers ;

            SessionID = obj.SessionID;
            SessionKey = obj.SessionKey;
            Supported = obj.Supported;
        }

        public override string ToString()
        {
            StringBuilder strBuilder = new StringBuilder();
            // Frame and bit rates print as nominal/actual pairs, so a nominal 30 and an actual 25
            // frame rate give "FrameRate: 30/25".
            strBuilder.AppendFormat("CallID: {0}, Codec: {1}, Resolution: {2}, FrameRate: {3}/{4}, BitRate: {5}/{6}, QualityLevel: {7}, Viewers: {8}, SessionID: {9}, SessionKey: {10}, Supported: {11}", Call_ID, Stream_Codec, Stream_Resolution, Stream_NominalFrameRate, Stream_ActualFrameRate, Stream_NominalBitRate, Stream_ActualBitRate, Stream_FECLevel, Stream_Viewers, SessionID, SessionKey, Supported);
            return strBuilder.ToString();
        }
        #endregion public methods
    }
}
