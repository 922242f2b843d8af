using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using MediaEngine.Logging;
using MediaEngine.Model;
using SFB.MediaManagerEx;

namespace SFBConnector
{
    /// <summary>
    /// A call's media flow: the engine's MediaCall (created on the first negotiation under the
    /// flow's call ID), its SDP offer/answer negotiation and one channel per media type. Requests
    /// go to the engine at once; their outcome comes back with the events, on the library's
    /// thread.
    /// </summary>
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(_IMediaFlowEventsEx))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    class MediaFlowExImpl : IMediaFlowEx, _IMediaFlowEventsEx_Event
    {
        private static Logger logger = new Logger(typeof(MediaFlowExImpl));

        private const string SdpContentType = "application/sdp";

        private MediaCallExImpl mediaCallEx;
        private string callId;
        private string localUri;
        private string remoteUri;
        private MediaPlatformExImpl mediaPlatform;
        private MediaSettingsExImpl mediaSettings;
        private RingbackHelper ringbackHelper;

        /// <summary>
        /// The engine's call; null until the first negotiation and after Terminate.
        /// </summary>
        private MediaCall mediaCall;

        /// <summary>
        /// Guards the flow's state: the host calls in on its thread, the engine's events come on
        /// the library's.
        /// </summary>
        private readonly object sync = new object();

        /// <summary>
        /// The parameters last set, as copies.
        /// </summary>
        private List<MediaParameterExImpl> parameters = new List<MediaParameterExImpl>();
        private MediaCollectionExImpl channels = new MediaCollectionExImpl();
        private Dictionary<MM_EX_FLOW_PROPERTY, object> properties = new Dictionary<MM_EX_FLOW_PROPERTY, object>();
        private IMediaSessionDataEx receivedOffer;

        // An offer or answer asked of the engine and not reported yet; an offer reported and
        // awaiting its answers until the negotiation completes.
        private bool offerPending;
        private bool answerPending;
        private bool offerMade;
        private MM_EX_MEDIA_PARAMETER_CHANGE answerChanges;

        public MediaFlowExImpl(MediaCallExImpl call, string callId, string localUri, string remoteUri, ref MediaPlatformExImpl mPlatform, MediaSettingsExImpl mSettings)
        {
            mediaCallEx = call;
            this.callId = callId;
            this.localUri = localUri;
            this.remoteUri = remoteUri;
            mediaPlatform = mPlatform;
            mediaSettings = mSettings;
            lock (mediaPlatform.ringbackHelpers)
                mediaPlatform.ringbackHelpers.TryGetValue(call, out ringbackHelper);
        }

        #region event_handling
        public event _IMediaFlowEventsEx_NegotiationRequiredEventHandler NegotiationRequired;
        public event _IMediaFlowEventsEx_OfferReadyEventHandler OfferReady;
        public event _IMediaFlowEventsEx_AnswerReadyEventHandler AnswerReady;
        public event _IMediaFlowEventsEx_ConnectivityChangedEventHandler ConnectivityChanged;
        public event _IMediaFlowEventsEx_ChannelCreatedEventHandler ChannelCreated;
        public event _IMediaFlowEventsEx_OnProcessAnswerDoneEventHandler OnProcessAnswerDone;
        public event _IMediaFlowEventsEx_OnCompleteNegotiationDoneEventHandler OnCompleteNegotiationDone;
        public event _IMediaFlowEventsEx_OnSetPropertyEventHandler OnSetProperty;
        #endregion event_handling

        #region Parameters and channels

        /// <summary>
        /// Keeps copies of the parameters, gives new media types their channels and hands the
        /// parameters to the engine's call; a change after the first negotiation needs another.
        /// </summary>
        public void SetMediaParameters(IMediaCollectionEx pMediaParams, out bool pbNegotiationRequired)
        {
            List<MediaParameterExImpl> given = new List<MediaParameterExImpl>();
            for (int i = 1; i <= pMediaParams.Count; i++)
            {
                MediaParameterExImpl parameter = new MediaParameterExImpl();
                parameter.SetMediaParameters((IMediaParameterEx)pMediaParams[i]);
                given.Add(parameter);
            }
            MediaCall call;
            lock (sync)
            {
                call = mediaCall;
                pbNegotiationRequired = call != null && Describe(parameters) != Describe(given);
                parameters = given;
            }
            UpdateChannels();
            if (call != null)
                ApplyParameters(call);
        }

        private static string Describe(List<MediaParameterExImpl> list)
        {
            return string.Join(";", list.Select(p => p.Type + " " + p.Config + " " + p.Disabled));
        }

        /// <summary>
        /// Offered: the parameters last set. Negotiated: each channel's media as established.
        /// </summary>
        public void GetMediaParameters(MM_EX_MEDIA_PARAMETER_TYPE MediaParameterType, out IMediaCollectionEx ppMediaParams)
        {
            MediaCollectionExImpl result = new MediaCollectionExImpl();
            if (MediaParameterType == MM_EX_MEDIA_PARAMETER_TYPE.MM_EX_MPT_OFFERRED)
            {
                lock (sync)
                    parameters.ForEach(result.AddToCollection);
            }
            else
            {
                foreach (MediaChannelExImpl channel in Channels())
                    result.AddToCollection(new MediaParameterExImpl { Index = channel.Index, Type = channel.MediaType, Config = channel.MediaConfig, Disabled = channel.Disabled });
            }
            ppMediaParams = result;
        }

        public void QueryMediaChannels(out IMediaCollectionEx ppMediaChannelCollection)
        {
            MediaCollectionExImpl result = new MediaCollectionExImpl();
            Channels().ForEach(result.AddToCollection);
            ppMediaChannelCollection = result;
        }

        private List<MediaChannelExImpl> Channels()
        {
            lock (sync)
                return channels.MediaObjects == null ? new List<MediaChannelExImpl>() : channels.MediaObjects.OfType<MediaChannelExImpl>().ToList();
        }

        /// <summary>
        /// One channel per media type of the parameters, audio and main video only (the engine's
        /// call carries no other media); a new one joins the call once it exists and is announced
        /// with ChannelCreated.
        /// </summary>
        private void UpdateChannels()
        {
            List<MediaChannelExImpl> created = new List<MediaChannelExImpl>();
            lock (sync)
            {
                foreach (MediaParameterExImpl parameter in parameters)
                {
                    if (parameter.Type != MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO && parameter.Type != MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO)
                        continue;
                    MediaChannelExImpl channel = Channels().FirstOrDefault(c => c.MediaType == parameter.Type);
                    bool isNew = channel == null;
                    if (isNew)
                        channel = new MediaChannelExImpl(ref mediaPlatform);
                    channel.SetMediaParameters(parameter);
                    if (!isNew)
                        continue;
                    channel.VideoSubscriptionSupported = parameter.Type == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO && mediaPlatform.IsRTMEVersionThunderballOrLater();
                    if (mediaCall != null)
                    {
                        channel.SetMediaCall(ref mediaCall);
                        channel.State = MM_EX_CHANNEL_STATE.MM_EX_CS_READY;
                    }
                    channels.AddToCollection(channel);
                    created.Add(channel);
                }
            }
            foreach (MediaChannelExImpl channel in created)
            {
                ringbackHelper?.OnChannelCreated(channel);
                ChannelCreated?.Invoke(this, channel);
            }
        }

        /// <summary>
        /// The media the engine's call may carry and their directions.
        /// </summary>
        private void ApplyParameters(MediaCall call)
        {
            List<MediaParameterExImpl> current;
            lock (sync)
                current = parameters;
            call.SetAllowAudio(current.Any(p => p.Type == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO && !p.Disabled));
            if (!current.Any(p => p.Type == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO))
                call.SetAllowVideo(false);
            foreach (MediaParameterExImpl parameter in current)
                parameter.UpdateMediaCall(ref call);
        }

        /// <summary>
        /// The call's media settings: bandwidth policy, port ranges and bandwidth limits per media
        /// type.
        /// </summary>
        private void ApplySettings(MediaCall call)
        {
            call.SetBandwidthManagementPolicy((DVBandwidthManagementPolicy)(int)mediaSettings.BandwidthMgmtPolicy);
            foreach (MediaPortRangeExImpl range in Items<MediaPortRangeExImpl>(mediaSettings.PortRanges))
            {
                if (range.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO)
                    call.SetAudioPortRange(range.MinPort, range.MaxPort);
                else if (range.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO)
                    call.SetVideoPortRange(range.MinPort, range.MaxPort);
            }
            foreach (MediaBandwidthLimitExImpl limit in Items<MediaBandwidthLimitExImpl>(mediaSettings.ReceiveBandwidthLimits))
            {
                if (limit.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO)
                    call.SetMaximumAudioReceiveBitrate((int)limit.Limit);
                else if (limit.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO)
                    call.SetMaximumVideoReceiveBitrate((int)limit.Limit);
            }
            foreach (MediaBandwidthLimitExImpl limit in Items<MediaBandwidthLimitExImpl>(mediaSettings.SendBandwidthLimits))
            {
                if (limit.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO)
                    call.SetMaximumAudioTransmitBitrate((int)limit.Limit);
                else if (limit.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO)
                    call.SetMaximumVideoTransmitBitrate((int)limit.Limit);
            }
        }

        private static IEnumerable<T> Items<T>(IMediaCollectionEx collection)
        {
            return (collection as MediaCollectionExImpl)?.MediaObjects?.OfType<T>() ?? Enumerable.Empty<T>();
        }

        #endregion

        #region Negotiation

        /// <summary>
        /// Runs the action with the engine's call. The first time, the call is created under the
        /// flow's call ID and gets the settings, the parameters and the channels first.
        /// </summary>
        private void WithCall(Action<MediaCall> action, Action onError)
        {
            MediaCall existing = mediaCall;
            if (existing != null)
            {
                action(existing);
                return;
            }
            MediaPlatformExImpl.mediaEngine.Endpoint.MediaCalls.CreateNewCall(callId, localUri, remoteUri, (sender, call) =>
            {
                call.OnCallState += OnCallState;
                call.OnDominantSpeakerChanged += (caller, speakers, time) => mediaCallEx.ProcessDominantSpeakers(speakers, time);
                ringbackHelper?.OnCallCreated(call);
                ApplySettings(call);
                lock (sync)
                {
                    mediaCall = call;
                    foreach (MediaChannelExImpl channel in Channels())
                    {
                        channel.SetMediaCall(ref mediaCall);
                        channel.State = MM_EX_CHANNEL_STATE.MM_EX_CS_READY;
                    }
                }
                ApplyParameters(call);
                action(call);
            }, (sender, error, errorInfo) =>
            {
                logger.Error("CreateNewCall failed: " + error);
                onError();
            });
        }

        /// <summary>
        /// Clears the flag and tells whether it was set.
        /// </summary>
        private bool Take(ref bool flag)
        {
            lock (sync)
            {
                bool was = flag;
                flag = false;
                return was;
            }
        }

        private string Domain
        {
            get { return localUri == null ? null : localUri.Substring(localUri.IndexOf('@') + 1); }
        }

        private IMediaCollectionEx SessionData(IMediaSessionDataEx session)
        {
            MediaCollectionExImpl result = new MediaCollectionExImpl();
            if (session != null)
                result.AddToCollection(session);
            return result;
        }

        /// <summary>
        /// The engine prepares an offer, raised with OfferReady. With bProcessReceivedOffer no
        /// offer is made: the offer received last comes back.
        /// </summary>
        public void StartNegotiation(bool bProcessReceivedOffer, out IMediaCollectionEx ppOfferSessionData)
        {
            logger.MethodEnter(bProcessReceivedOffer);
            ppOfferSessionData = null;
            if (bProcessReceivedOffer)
            {
                ppOfferSessionData = SessionData(receivedOffer);
                return;
            }
            UpdateChannels();
            lock (sync)
                offerPending = true;
            Action failed = () =>
            {
                if (Take(ref offerPending))
                    OfferReady?.Invoke(this, COMErrorCodes.E_MM_FAIL, null);
            };
            WithCall(call => call.PrepareOffer(null, (sender, error, errorInfo) => failed()), failed);
        }

        /// <summary>
        /// The engine prepares an answer to the received offer (its first SDP session), raised
        /// with AnswerReady; a media type the flow had no channel for is a new modality.
        /// </summary>
        public void GetAnswer(bool bProvisional, bool b100RelSupported, IMediaCollectionEx pMediaParams, IMediaCollectionEx pMediaOfferSessionData, out IMediaSessionDataEx ppAnswerSessionData, out MM_EX_MEDIA_PARAMETER_CHANGE MediaParameterChanges)
        {
            logger.MethodEnter(bProvisional, b100RelSupported);
            ppAnswerSessionData = null;
            IMediaSessionDataEx offer = Enumerable.Range(1, pMediaOfferSessionData == null ? 0 : pMediaOfferSessionData.Count)
                .Select(i => pMediaOfferSessionData[i] as IMediaSessionDataEx).FirstOrDefault(s => s != null && s.ContentType == SdpContentType);
            if (offer == null)
                throw new COMException("", COMErrorCodes.E_MM_INVALIDARG);
            int before = Channels().Count;
            bool negotiationRequired;
            if (pMediaParams != null)
                SetMediaParameters(pMediaParams, out negotiationRequired);
            int after = Channels().Count;
            MediaParameterChanges = before > 0 && after > before ? MM_EX_MEDIA_PARAMETER_CHANGE.MM_EX_MPC_NEW_MODALITY : MM_EX_MEDIA_PARAMETER_CHANGE.MM_EX_MPC_NO_CHANGE;
            lock (sync)
            {
                receivedOffer = offer;
                answerPending = true;
                answerChanges = MediaParameterChanges;
            }
            Action failed = () =>
            {
                if (Take(ref answerPending))
                    AnswerReady?.Invoke(this, COMErrorCodes.E_MM_FAIL, bProvisional, null, answerChanges);
            };
            WithCall(call => call.PrepareAnswer(!bProvisional, !bProvisional, offer.DataBlob, null, (sender, error, errorInfo) => failed()), failed);
        }

        /// <summary>
        /// Only an SDP answer to an offer of this flow is taken; whether it fits the offer is the
        /// engine's to say, with OnProcessAnswerDone.
        /// </summary>
        public void ProcessAnswer(bool bProvisional, bool bOfferForked, bool bAcceptEarlyMedia, string bstrRemoteEndpointId, IMediaSessionDataEx pAnswerSessionData, out bool pbAccepted)
        {
            logger.MethodEnter(bProvisional, bOfferForked, bAcceptEarlyMedia, bstrRemoteEndpointId);
            MediaCall call = mediaCall;
            pbAccepted = call != null && offerMade && pAnswerSessionData != null && pAnswerSessionData.ContentType == SdpContentType;
            if (!pbAccepted)
                return;
            call.ProcessAnswer(bstrRemoteEndpointId, !bProvisional, pAnswerSessionData.DataBlob,
                sender => OnProcessAnswerDone?.Invoke(this, bProvisional, bstrRemoteEndpointId, 0, true),
                (sender, error, errorInfo) => OnProcessAnswerDone?.Invoke(this, bProvisional, bstrRemoteEndpointId, COMErrorCodes.E_MM_FAIL, false));
        }

        /// <summary>
        /// The engine has no way to take back an answer it processed.
        /// </summary>
        public void CancelAnswer(string RemoteTag)
        {
            logger.MethodNotImplemented();
        }

        /// <summary>
        /// A successful negotiation closes the engine's transaction, after which the media is
        /// established; a failed one leaves the call as it was.
        /// </summary>
        public void CompleteNegotiation(MM_EX_NEGOTIATION_STATUS Status)
        {
            logger.MethodEnter(Status);
            MediaCall call = mediaCall;
            lock (sync)
                offerMade = false;
            if (call == null || Status != MM_EX_NEGOTIATION_STATUS.MM_EX_NS_SUCCESS)
            {
                OnCompleteNegotiationDone?.Invoke(this, Status, call == null ? COMErrorCodes.E_MM_INVALIDSTATE : 0);
                return;
            }
            call.FinishTransaction(sender => OnCompleteNegotiationDone?.Invoke(this, Status, 0),
                (sender, error, errorInfo) => OnCompleteNegotiationDone?.Invoke(this, Status, COMErrorCodes.E_MM_FAIL));
        }

        /// <summary>
        /// The engine's offer/answer states: a prepared offer or answer is raised; established
        /// media connects the channels with the negotiated directions (a re-invite needed asks for
        /// another negotiation); a failure fails what was pending and stops the channels with the
        /// engine's reason; a finished call stops them.
        /// </summary>
        private void OnCallState(MediaCall caller, DVMediaCallOfferAnswerState state)
        {
            logger.MethodEnter(caller.CallID, state);
            switch (state)
            {
                case DVMediaCallOfferAnswerState.DVMCOAS_OfferReady:
                    if (Take(ref offerPending))
                    {
                        lock (sync)
                            offerMade = true;
                        OfferReady?.Invoke(this, 0, SessionData(new MediaSessionDataExImpl(caller.CurrentOffer, Domain)));
                    }
                    break;

                case DVMediaCallOfferAnswerState.DVMCOAS_ProvisionalAnswerReady:
                case DVMediaCallOfferAnswerState.DVMCOAS_FinalAnswerReady:
                    if (Take(ref answerPending))
                        AnswerReady?.Invoke(this, 0, state == DVMediaCallOfferAnswerState.DVMCOAS_ProvisionalAnswerReady, new MediaSessionDataExImpl(caller.CurrentAnswer, Domain), answerChanges);
                    break;

                case DVMediaCallOfferAnswerState.DVMCOAS_Established:
                case DVMediaCallOfferAnswerState.DVMCOAS_EstablishedICEInProgress:
                case DVMediaCallOfferAnswerState.DVMCOAS_EstablishedICEReinviteNeeded:
                    foreach (MediaChannelExImpl channel in Channels())
                    {
                        channel.MediaConfig = MediaParameterExImpl.DVMediaModeToMediaConfig(channel.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO ? caller.AudioMode : caller.VideoMode);
                        channel.State = MM_EX_CHANNEL_STATE.MM_EX_CS_CONNECTED;
                        channel.SetConnectivityCheckFailed(false);
                        channel.InvokeMediaChanged(channel.MediaConfig == MM_EX_MEDIA_CONFIG.MM_EX_MC_NO_ACTIVE_MEDIA ? MM_EX_MEDIA_EVENT.MM_EX_ME_STREAM_STOPPED : MM_EX_MEDIA_EVENT.MM_EX_ME_STREAM_ACTIVE);
                    }
                    ConnectivityChanged?.Invoke(this, true, false);
                    if (state == DVMediaCallOfferAnswerState.DVMCOAS_EstablishedICEReinviteNeeded)
                        NegotiationRequired?.Invoke(this);
                    break;

                case DVMediaCallOfferAnswerState.DVMCOAS_Failed:
                    if (Take(ref offerPending))
                        OfferReady?.Invoke(this, COMErrorCodes.E_MM_FAIL, null);
                    if (Take(ref answerPending))
                        AnswerReady?.Invoke(this, COMErrorCodes.E_MM_FAIL, false, null, answerChanges);
                    MM_EX_MEDIA_EVENT_CAUSE cause =
                        caller.LastError == DVMediaLastError.DVMLE_ICEProbingFailed ? MM_EX_MEDIA_EVENT_CAUSE.MM_EX_ME_CAUSE_CONNECTIVITY_CHECK_FAILURE :
                        caller.LastError == DVMediaLastError.DVMLE_BandwidthManagementRestricted ? MM_EX_MEDIA_EVENT_CAUSE.MM_EX_ME_CAUSE_CONNECTIVITY_CHECK_FAILURE_FROM_BANDWIDTH_RESTRICTION :
                        caller.LastError == DVMediaLastError.DVMLE_EncrypriptionPolicyMismatch ? MM_EX_MEDIA_EVENT_CAUSE.MM_EX_ME_CAUSE_CRYPTO : MM_EX_MEDIA_EVENT_CAUSE.MM_EX_ME_CAUSE_UNKNOWN;
                    foreach (MediaChannelExImpl channel in Channels())
                    {
                        channel.SetConnectivityCheckFailed(caller.LastError == DVMediaLastError.DVMLE_ICEProbingFailed || caller.LastError == DVMediaLastError.DVMLE_BandwidthManagementRestricted);
                        channel.InvokeMediaChanged(MM_EX_MEDIA_EVENT.MM_EX_ME_STREAM_STOPPED, cause);
                    }
                    ConnectivityChanged?.Invoke(this, false, false);
                    break;

                case DVMediaCallOfferAnswerState.DVMCOAS_Finished:
                    // After Terminate the flow has let go of the call: the end was asked for here.
                    foreach (MediaChannelExImpl channel in Channels())
                        channel.InvokeMediaChanged(MM_EX_MEDIA_EVENT.MM_EX_ME_STREAM_STOPPED, mediaCall == null ? MM_EX_MEDIA_EVENT_CAUSE.MM_EX_ME_CAUSE_LOCAL_REQUEST : MM_EX_MEDIA_EVENT_CAUSE.MM_EX_ME_CAUSE_UNKNOWN);
                    ConnectivityChanged?.Invoke(this, false, false);
                    break;
            }
        }

        /// <summary>
        /// The channels let go of their video windows; the engine hangs the call up and removes it.
        /// </summary>
        public void Terminate()
        {
            logger.MethodEnter();
            MediaCall call;
            lock (sync)
            {
                call = mediaCall;
                mediaCall = null;
            }
            foreach (MediaChannelExImpl channel in Channels())
                channel.Terminate();
            if (call != null)
            {
                call.Hangup();
                call.Remove();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The flow's properties are the client's to keep: each reads back as it was set, null
        /// before.
        /// </summary>
        public void SetProperty(MM_EX_FLOW_PROPERTY enPropertyId, object vPropertyValue, IMediaOperationContextEx pOperationContext = null)
        {
            logger.Debug("SetProperty " + enPropertyId + ":" + vPropertyValue);
            lock (properties)
                properties[enPropertyId] = vPropertyValue;
        }

        public void QueryProperty(MM_EX_FLOW_PROPERTY enPropertyId, out object pvPropertyValue)
        {
            lock (properties)
                properties.TryGetValue(enPropertyId, out pvPropertyValue);
        }

        #endregion
    }
}
