/*
 * COM-visible call object through which the host creates media flows, reads the endpoint QoE line
 * and receives call events. CreateMediaFlow builds a MediaFlowExImpl bound to this call and sets
 * the engine-wide SRTP policy from the requested security level. GetQoeXmlEndpointLine reads the
 * engine's QoE line and, while the client is connected, prefixes its OS attribute with RTMEPrefix
 * in remote mode or RTCPrefix otherwise. ProcessDominantSpeakers turns an id list and a
 * seconds-since-1970 stamp into a DominantSpeakerChanged event. Terminate drops the call from the
 * platform's ringbackHelpers under a lock, and property query and set only log.
 */
using MediaEngine.Logging;
using System.Runtime.InteropServices;
using MediaEngine.Model;
using MediaEngine.RMEP;
using System;
using System.Runtime.Remoting.Messaging;
using SFB.MediaManagerEx;
using System.Xml;
using System.IO;

namespace SFBConnector
{
    /// <summary>
    /// ComSourceInterfaces exposes the events as COM connection points, and AutoDispatch gives COM
    /// clients a late-bound dispatch interface.
    /// </summary>
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(_IMediaCallEventsEx))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    class MediaCallExImpl : IMediaCallEx, _IMediaCallEventsEx_Event
    {
        private static Logger logger = new Logger(typeof(MediaCallExImpl));
        private string LocalUri;
        private string HostName;

        private MediaPlatformExImpl mediaPlatform;

        private MediaSettingsExImpl mediaSettings;

        /// <summary>
        /// Prepended to the value of the OS attribute in the QoE XML, which marks the mode that
        /// produced the line.
        /// </summary>
        private const string RTCPrefix = "HDXRTC: ";
        private const string RTMEPrefix = "HDXRTME: ";

        /// <summary>
        /// mPlatform is passed by ref, but only its current reference is stored, so the caller's
        /// later reassignment does not reach this call.
        /// </summary>
        public MediaCallExImpl(string localUri, string hostName, ref MediaPlatformExImpl mPlatform, MediaSettingsExImpl mSettings)
        {
            LocalUri = localUri;
            HostName = hostName;

            mediaPlatform = mPlatform;
            mediaSettings = mSettings;
        }


        public void CreateMediaFlow(string bstrCallId, string bstrRemoteUri, MM_EX_SECURITY_LEVEL enSecurityLevel, IMediaByPassInfoEx pBypassInfo, out IMediaFlowEx ppMediaFlow)
        {
            logger.MethodEnter();
            ppMediaFlow = new MediaFlowExImpl(this, bstrCallId, LocalUri, bstrRemoteUri, ref mediaPlatform, mediaSettings);
            // Required offers and answers SRTP and rejects offers without it, supported offers and
            // answers SRTP but retries without it, and anything else sets no SRTP flag.
            if (enSecurityLevel == MM_EX_SECURITY_LEVEL.MM_EX_SECL_REQUIRED)
            {
                // The policy is set on the shared engine endpoint, not on the flow, so each
                // CreateMediaFlow call overwrites whatever the previous one set.
                MediaPlatformExImpl.mediaEngine.Endpoint.Networking.SetMediaEncryptionPolicy(DVMediaEncryptionPolicy.DVMEP_ENABLE_SRTP_OFFERS | DVMediaEncryptionPolicy.DVMEP_ENABLE_SRTP_ANSWERS | DVMediaEncryptionPolicy.DVMEP_REJECT_NON_SRTP_OFFERS);
            }
            else if (enSecurityLevel == MM_EX_SECURITY_LEVEL.MM_EX_SECL_SUPPORTED)
            {
                MediaPlatformExImpl.mediaEngine.Endpoint.Networking.SetMediaEncryptionPolicy(DVMediaEncryptionPolicy.DVMEP_ENABLE_SRTP_OFFERS | DVMediaEncryptionPolicy.DVMEP_ENABLE_SRTP_ANSWERS | DVMediaEncryptionPolicy.DVMEP_RETRY_WITHOUT_SRTP);
            }
            else
            {
                MediaPlatformExImpl.mediaEngine.Endpoint.Networking.SetMediaEncryptionPolicy(DVMediaEncryptionPolicy.DVMEP_INVALID);
            }
        }

        public void GetQoeXmlEndpointLine(out string pbstrQoeXmlEndpointLine)
        {
            logger.MethodEnter();

            if (!mediaPlatform.client.IsRemoteVersionThunderballOrLater())
            {
                logger.Debug("QOE data not available because the endpoint is running an older version of RTME");
                // Older remote versions report the failure to the COM caller as the
                // E_MM_INVALIDARG HRESULT with an empty message.
                throw new COMException("", COMErrorCodes.E_MM_INVALIDARG);
            }

            string qoe = MediaPlatformExImpl.mediaEngine.HardwareCaps.QoeXmlEndpointLine;
            // When the client is not connected, the engine's line is returned unmodified.
            if (mediaPlatform.client.Status == ClientStatus.Connected)
            {
                if (mediaPlatform.client.RemoteMode)
                {
                    qoe = AddOSAttributePrefix(qoe, RTMEPrefix);
                }
                else
                {
                    qoe = AddOSAttributePrefix(qoe, RTCPrefix);
                }
            }
            pbstrQoeXmlEndpointLine = qoe;
        }

        /// <summary>
        /// Parses the XML, takes the document's first child and looks up attribute "OS" in
        /// namespace "ms-rtcp-metrics.v2". It prepends the prefix and re-serializes the document
        /// without an XML declaration. For example, OS="Windows 10" with RTCPrefix becomes
        /// OS="HDXRTC: Windows 10". If the attribute is absent, or parsing or writing throws, the
        /// original string is returned and the failure is logged.
        /// </summary>
        private string AddOSAttributePrefix(string qoeXML, string prefix)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(qoeXML);
                XmlNode el = doc.FirstChild;
                if (el != null)
                {
                    XmlAttribute attr = el.Attributes["OS", "ms-rtcp-metrics.v2"];
                    if (attr != null)
                    {
                        attr.Value = prefix + attr.Value;
                        using (StringWriter stringWriter = new StringWriter())
                        {
                            XmlWriterSettings xmlsettings = new XmlWriterSettings();
                            xmlsettings.OmitXmlDeclaration = true;
                            using (XmlWriter xmlTextWriter = XmlWriter.Create(stringWriter, xmlsettings))
                            {
                                doc.WriteTo(xmlTextWriter);
                                // Flushed before the builder is read so all written output is in
                                // the StringWriter.
                                xmlTextWriter.Flush();
                                qoeXML = stringWriter.GetStringBuilder().ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error("Encountered an exception adding prefix to v2:OS in EndPoint QoE XML. " + e.Message);
                logger.Debug("Input qoe xml: " + qoeXML);
            }

            return qoeXML;
        }

        public void NewParticipantJoined()
        {
            logger.MethodNotImplemented();
        }

        /// <summary>
        /// No property id has a case, so every query yields null.
        /// </summary>
        public void QueryProperty(MM_EX_CALL_PROPERTY enPropertyId, out object pvPropertyValue)
        {
            logger.Debug("QueryProperty " + enPropertyId);
            switch (enPropertyId)
            {
                default:
                    pvPropertyValue = null;
                    break;
            }
        }

        public void SetProperty(MM_EX_CALL_PROPERTY enPropertyId, object vPropertyValue, IMediaOperationContextEx pOperationContext = null)
        {
            // Every property id falls to the empty default, so the value is logged and ignored.
            logger.Debug("SetProperty " + enPropertyId + ":" + vPropertyValue);
            switch (enPropertyId)
            {
                default:
                    break;
            }
        }

        /// <summary>
        /// The call's flows end with their own Terminate; the call lets go of its ringback helper.
        /// </summary>
        public void Terminate()
        {
            logger.MethodEnter();
            lock (mediaPlatform.ringbackHelpers)
                mediaPlatform.ringbackHelpers.Remove(this);
        }

#region event_handling
        /// <summary>
        /// Of these events, ProcessDominantSpeakers raises DominantSpeakerChanged, and this class
        /// raises none of the others.
        /// </summary>
        public event _IMediaCallEventsEx_DominantSpeakerChangedEventHandler DominantSpeakerChanged;
        public event _IMediaCallEventsEx_InvalidProxyCredentialEventHandler InvalidProxyCredential;
        public event _IMediaCallEventsEx_InvalidTurnCredentialEventHandler InvalidTurnCredential;
        public event _IMediaCallEventsEx_OnSetPropertyEventHandler OnSetProperty;
        public event _IMediaCallEventsEx_TurnServerConnectivityFailedEventHandler TurnServerConnectivityFailed;
        public event _IMediaCallEventsEx_VideoCapabilityChangedEventHandler VideoCapabilityChanged;
#endregion event_handling

        public void ProcessDominantSpeakers(string activeSpeakers, string time)
        {
            // Each piece goes through UInt32.Parse, so an empty string or a non-numeric piece
            // throws a FormatException before any event fires.
            string[] speakers = activeSpeakers.Split(',');

            MediaCollectionExImpl speakersCollection = new MediaCollectionExImpl();
            foreach (string speakerID in speakers)
                speakersCollection.AddToCollection(UInt32.Parse(speakerID));

            // Calculate timestamp
            DateTime ts = DateTime.Now;
            UInt64 tm = 0;
            // A parsed time counts seconds from 1970-01-01; if parsing fails, the local current
            // time is used instead. For example, "60" gives 1970-01-01 00:01:00.
            if (UInt64.TryParse(time, out tm))
            {
                ts = new DateTime(1970, 1, 1);
                ts = ts.AddSeconds(tm);
            }

            // ToFileTimeUtc converts the local DateTime.Now to UTC and treats the unspecified-kind
            // 1970-based value as UTC already, giving 100-nanosecond ticks since 1601. The event
            // is raised only if someone subscribed.
            DominantSpeakerChanged?.Invoke(this, (UInt64)ts.ToFileTimeUtc(), speakersCollection);
        }
    }
}
