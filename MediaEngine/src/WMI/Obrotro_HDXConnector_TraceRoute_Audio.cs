/*
 * Publishes one hop of a call's audio trace route as a WMI instance class, holding the call's ID
 * and the hop number, IP address and round-trip time from an ITraceRouteAudioInfo record. Every
 * constructor copies the session ID, key and Supported flag from WMISessionIDKey.Instance. The
 * call class builds one of these for each trace route entry when it updates, and keeps them in its
 * audio trace route list.
 */
using System.Text;
using System.Management;
using System.Management.Instrumentation;
using MediaEngine.Model;
using MediaEngine.Utils;

namespace MediaEngine.WMI
{
    // Instrumentation for monitoring Audio trace route.

    [InstrumentationClass(InstrumentationType.Instance)]
    public class Obrotro_HDXConnector_TraceRoute_Audio 
    {
        #region instrumentation interfaces

        /// <summary>
        /// Neither constructor sets this; the call class sets it through an object initializer
        /// after construction.
        /// </summary>
        public string RTC_ClientID;

        public string Call_ID;

        public int Hop;

        public string IPAddress;

        public int RTT;

        public int SessionID;
        public string SessionKey;
        public bool Supported;

        #endregion instrumentation interfaces
        internal Obrotro_HDXConnector_TraceRoute_Audio()
        {
            SessionID = WMISessionIDKey.Instance.SessionID;
            SessionKey = WMISessionIDKey.Instance.SessionKey;
            Supported = WMISessionIDKey.Instance.Supported;   
        }

        /// <summary>
        /// Takes only CallID from the call; every other hop value comes from the trace route
        /// record.
        /// </summary>
        internal Obrotro_HDXConnector_TraceRoute_Audio(MediaCall call, ITraceRouteAudioInfo t)
        {
            Call_ID = call.CallID;
            Hop = t.Hop;
            IPAddress = t.IPAddress;
            RTT = t.RTT;
            SessionID = WMISessionIDKey.Instance.SessionID;
            SessionKey = WMISessionIDKey.Instance.SessionKey;
            Supported = WMISessionIDKey.Instance.Supported;   
        }

        /// <summary>
        /// Copies only the call ID and the hop data, so RTC_ClientID and the session fields keep
        /// the values this instance already holds.
        /// </summary>
        internal void CopyFrom(Obrotro_HDXConnector_TraceRoute_Audio obj)
        {
            Hop = obj.Hop;
            IPAddress = obj.IPAddress;
            RTT = obj.RTT;
            Call_ID = obj.Call_ID;
        }

        public override string ToString()
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.AppendFormat("CallID: {0}, Hop: {1}, IPAddress: {2}, RTT: {3}", Call_ID, Hop, IPAddress, RTT);
            return strBuilder.ToString();
        }

   }
}
