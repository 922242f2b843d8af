using System;
using System.Collections.Generic;
using System.Linq;
using MediaEngine.Model;
using MediaEngine.RMEP;
using Xunit;

namespace MediaEngine.Tests
{
    /// <summary>
    /// The object model's jobs through MediaEngineLibrary.Instance against the engine stand-in.
    /// </summary>
    public class ModelTests
    {
        /// <summary>
        /// The library exists before it connects, as the connector creates it before connecting:
        /// notifications that arrive before it would find no handlers.
        /// </summary>
        static Endpoint Ep
        {
            get
            {
                Endpoint endpoint = MediaEngineLibrary.Instance.Endpoint;
                // This runs on every read of Ep, so each test connects before its first request
                // without needing a setup method.
                Library.Connect();
                return endpoint;
            }
        }

        /// <summary>
        /// Sends a request through the library and waits for the result its success handler gets.
        /// </summary>
        static T Get<T>(Action<Action<T>, ErrorHandler> send)
        {
            // The result, the flag and the error are captured by the two lambdas below, and
            // whichever handler runs first sets done, which ends the wait.
            T result = default(T);
            bool done = false;
            RmepError? error = null;
            send(r => { result = r; done = true; }, (s, e, info) => { error = e; done = true; });
            Wait.Until(() => done);
            // An error handler that ran fails the test here; otherwise result holds whatever the
            // success handler passed, or default(T) if it passed nothing better.
            Assert.Null(error);
            return result;
        }

        static void Done(Action<SuccessHandler, ErrorHandler> send)
        {
            // Adapts a request whose success handler carries no result to Get<bool>: the success
            // handler reports true and the value is discarded.
            Get<bool>((ok, err) => send(s => ok(true), err));
        }

        static RmepError Refused(Action<ErrorHandler> send)
        {
            RmepError? error = null;
            // Only an error ends this wait, because the callers pass null as the success handler
            // of requests that are expected to fail.
            send((s, e, info) => error = e);
            Wait.Until(() => error != null);
            return error.Value;
        }

        static Call NewCall(string callID = null)
        {
            // A fresh GUID is the default ID, so calls made by different tests or by one test
            // never share a key in the Calls map.
            Call call = Get<Call>((ok, err) => Ep.Calls.CreateNewCallEx(callID ?? Guid.NewGuid().ToString(), "sip:bob@example.com", "Bob", null, (s, c) => ok(c), err));
            Done((ok, err) => call.Invite(ok, err));
            // A successful Invite reply is not taken as the call being up; the test waits
            // separately for the state to reach ESTABLISHED.
            Wait.Until(() => call.State == DVCallState.DVCS_ESTABLISHED);
            return call;
        }

        static void Reconnect()
        {
            // Waiting for RmepObject.ConnectedClient to clear makes sure the next Connect starts
            // from a disconnected library and not from the connection being torn down.
            Library.Connect().Disconnect();
            Wait.Until(() => RmepObject.ConnectedClient == null);
            Library.Connect();
        }

        [Fact]
        public void ConnectRaisesOnConnectedAndAppliesStoredMediaSettings()
        {
            // Both settings are stored as off before reconnecting, so the asserts below can only
            // pass if connecting applies the stored values to the endpoint's media controls.
            MediaEngineLibrary.MediaControlsSettingsStorage.WriteAEC(false);
            MediaEngineLibrary.MediaControlsSettingsStorage.WriteMGC(false);
            int connected = 0;
            MediaEngineLibrary.OnConnectedHandler onConnected = library => connected++;
            // The handler is attached before Reconnect, so connected == 1 means exactly one
            // OnConnected for that one reconnection.
            MediaEngineLibrary.Instance.OnConnected += onConnected;
            try
            {
                Reconnect();
                Wait.Until(() => connected == 1);
                Assert.False(Ep.MediaControls.DefaultAcousticEchoCancellation);
                Assert.False(Ep.MediaControls.DefaultMicrophoneGainControl);
            }
            finally
            {
                MediaEngineLibrary.Instance.OnConnected -= onConnected;
                // The stored settings are written back as true even when an assert fails, so later
                // connections in other tests don't start with them off.
                MediaEngineLibrary.MediaControlsSettingsStorage.WriteAEC(true);
                MediaEngineLibrary.MediaControlsSettingsStorage.WriteMGC(true);
            }
        }

        [Fact]
        public void DevicesVolumesAndHIDControlsFollowTheEngine()
        {
            MediaControls controls = Ep.MediaControls;
            Assert.Equal(new[] { "mic-1", "mic-2" }, controls.AvailableAudioInputDevices.Select(d => d.UniqueId));
            Assert.Equal("USB Camera", controls.AvailableVideoInputDevices.Single().Name);
            Assert.Equal("Headset", controls.AvailableHIDControls.Single().CompositeDeviceName);

            Device mic2 = controls.AvailableAudioInputDevices[1];
            Done((ok, err) => controls.SetPreferredDevice(DVDeviceType.DVDT_AudioCapture, mic2, ok, err));
            // The active input is only awaited and not asserted straight after the reply, because
            // it is updated by an event from the engine.
            Wait.Until(() => controls.ActiveAudioInput != null && controls.ActiveAudioInput.UniqueId == "mic-2");

            // The starting value of -1 can't match any volume that is reported, so the wait ends
            // only once 40 arrives through the event.
            int reported = -1;
            Endpoint.OnAudioOutputVolumeChangedHandler onVolume = v => reported = v;
            Ep.OnAudioOutputVolumeChanged += onVolume;
            Done((ok, err) => controls.SetAudioOutputVolume(40, ok, err));
            Wait.Until(() => reported == 40);
            Ep.OnAudioOutputVolumeChanged -= onVolume;
            // The volume is read back with a separate request, which checks the engine's own value
            // and not just the event.
            Assert.Equal(40, Get<int>((ok, err) => controls.GetAudioMainOutputVolume((s, v) => ok(v), err)));
        }

        [Fact]
        public void CallsAreCreatedInvitedHeldTransferredHungUpAndRemoved()
        {
            Call call = NewCall();
            Assert.Same(call, Ep.Calls.AsReadOnlyMap()[call.CallID]);
            Done((ok, err) => call.Hold(ok, err));
            // Hold and Resume are each confirmed by the call mode, which moves from ACTIVE to
            // LOCAL_HOLD and back again.
            Wait.Until(() => call.Mode == DVCallMode.DVCM_LOCAL_HOLD);
            Done((ok, err) => call.Resume(ok, err));
            Wait.Until(() => call.Mode == DVCallMode.DVCM_ACTIVE);
            Done((ok, err) => call.SendDTMFTone(DTMFDigit.DTMF_FIVE, ok, err));
            Done((ok, err) => call.Transfer("sip:carol@example.com", "Carol", ok, err));
            Wait.Until(() => call.State == DVCallState.DVCS_TRANSFER_IN_PROGRESS);
            Assert.Equal("sip:carol@example.com", call.TransferTargetURL);
            Library.Engine.Notify("ICallEvents_OnTransferOffered", "{call_CallID:'" + call.CallID + "',targetURL:'sip:dave@example.com',targetDisplayName:'Dave'}");
            Wait.Until(() => call.TransferTargetURL == "sip:dave@example.com");
            Call transferred = Get<Call>((ok, err) => call.AcceptTransfer((s, c) => ok(c), err));
            // Accepting the transfer yields a new Call object, distinct from the original, which
            // is registered in the Calls map under its own ID.
            Assert.NotSame(call, transferred);
            Assert.Same(transferred, Ep.Calls.AsReadOnlyMap()[transferred.CallID]);
            Wait.Until(() => transferred.State == DVCallState.DVCS_ESTABLISHED);
            Done((ok, err) => call.Hangup(ok, err));
            Wait.Until(() => call.State == DVCallState.DVCS_FINISHED);

            Call removed = null;
            // The removal handler is attached before Remove and compared by reference, so the wait
            // ends only when this call is the one reported removed.
            Calls.OnCallRemovedHandler onRemoved = c => removed = c;
            Ep.Calls.OnCallRemoved += onRemoved;
            Done((ok, err) => call.Remove(ok, err));
            Wait.Until(() => removed == call);
            Ep.Calls.OnCallRemoved -= onRemoved;
            Assert.False(Ep.Calls.AsReadOnlyMap().ContainsKey(call.CallID));

            Library.Engine.Notify("IEndpointEvents_OnNewCallAllowedState", "{newState:false,reasonCode:'DVNCA_NetworkDown'}");
            // The test waits on the reason code and then asserts the flag, which expects both to
            // be set by the same notification.
            Wait.Until(() => Ep.Calls.ReasonCode == DVNewCallAllowedReasonCode.DVNCA_NetworkDown);
            Assert.False(Ep.Calls.IsNewCallAllowed);
            // The new-call-allowed state is restored on the shared endpoint, because the tests
            // share one library and one endpoint.
            Library.Engine.Notify("IEndpointEvents_OnNewCallAllowedState", "{newState:true,reasonCode:'DVNCA_Success'}");
            Wait.Until(() => Ep.Calls.IsNewCallAllowed);
        }

        [Fact]
        public void SIPCallsAndMediaCallsRunTheirRequests()
        {
            SIPCall sipCall = Get<SIPCall>((ok, err) => Ep.SIPCalls.CreateNewCall("sip:bob@example.com", "Bob", null, (s, c) => ok(c), err));
            // A SIP call is invited with an SDP offer, here the minimal "v=0", passed in as text.
            Done((ok, err) => sipCall.Invite("v=0", ok, err));
            Wait.Until(() => sipCall.State == DVCallState.DVCS_ESTABLISHED);
            Done((ok, err) => sipCall.Hangup(ok, err));
            Wait.Until(() => sipCall.State == DVCallState.DVCS_FINISHED);
            Done((ok, err) => sipCall.Remove(ok, err));
            Wait.Until(() => !Ep.SIPCalls.AsReadOnlyMap().ContainsKey(sipCall.CallID));

            // Media calls take the caller's ID as their CallID and as their key in the MediaCalls
            // map, which the later remove check relies on.
            MediaCall mediaCall = Get<MediaCall>((ok, err) => Ep.MediaCalls.CreateNewCall("media-1", "sip:me@example.com", "sip:bob@example.com", (s, c) => ok(c), err));
            Assert.Equal("media-1", mediaCall.CallID);
            Done((ok, err) => mediaCall.PrepareOffer(ok, err));
            Done((ok, err) => mediaCall.SetMuteAudioCapture(true, ok, err));
            // Asserted straight after the success reply with no wait, so the library must set the
            // mute flag by the time the success handler runs.
            Assert.True(mediaCall.MuteAudioCapture);
            Device mic2 = Ep.MediaControls.AvailableAudioInputDevices[1];
            Done((ok, err) => mediaCall.SetPreferredAudioCaptureDevice(mic2, ok, err));
            // The call's capture device is compared with the Device object taken from
            // MediaControls, so the call must resolve to that same device entry.
            Wait.Until(() => mediaCall.AudioCaptureDevice == mic2);
            Done((ok, err) => mediaCall.Remove(ok, err));
            Wait.Until(() => !Ep.MediaCalls.AsReadOnlyMap().ContainsKey("media-1"));
        }

        [Fact]
        public void ConferencesTheirParticipantsAndServices()
        {
            ConferenceService service = Get<ConferenceService>((ok, err) => Ep.ConferenceServices.Add("sip:bridge@example.com", DVConferenceServiceType.DVCST_Lync, (s, c) => ok(c), err));
            Assert.Equal("sip:bridge@example.com", service.URI);
            Conference conference = Get<Conference>((ok, err) => Ep.Conferences.CreateNewConference(service, (s, c) => ok(c), err));
            Call call = Get<Call>((ok, err) => conference.CreateCall((s, c) => ok(c), err));
            Assert.NotNull(call);
            // Connection state and participant count are awaited together, since both arrive as
            // events after CreateCall replies.
            Wait.Until(() => conference.ConnectionState == DVConferenceConnectionState.DVCCS_Active && conference.Participants.AsReadOnlyMap().Count == 1);
            Assert.True(conference.Participants.AsReadOnlyMap().Values.Single().IsSelf);
            Done((ok, err) => conference.ModifyLock(true, ok, err));
            Wait.Until(() => conference.IsLocked);
            Done((ok, err) => conference.Leave(ok, err));
            // Leaving the conference is seen as its participant list emptying.
            Wait.Until(() => conference.Participants.AsReadOnlyMap().Count == 0);
            Done((ok, err) => conference.Remove(ok, err));
            Wait.Until(() => !Ep.Conferences.AsReadOnlyMap().ContainsKey(conference.ID));

            Conference joined = Get<Conference>((ok, err) => Ep.Conferences.Join("sip:meeting@example.com", "conversation-1", (s, c) => ok(c), err));
            Assert.Equal("sip:meeting@example.com", joined.URI);
            // Joining again with the same URI and conversation gives back the same Conference
            // object and does not create a second one, and looking it up by URI finds that object
            // as well.
            Assert.Same(joined, Get<Conference>((ok, err) => Ep.Conferences.Join("sip:meeting@example.com", "conversation-1", (s, c) => ok(c), err)));
            Assert.Same(joined, Get<Conference>((ok, err) => Ep.Conferences.GetConferenceByURI("sip:meeting@example.com", (s, c) => ok(c), err)));
            Done((ok, err) => joined.Remove(ok, err));
            // The service is removed by URI, and the wait checks that its key is gone from the
            // ConferenceServices map.
            Done((ok, err) => Ep.ConferenceServices.RemoveService(service.URI, ok, err));
            Wait.Until(() => !Ep.ConferenceServices.AsReadOnlyMap().ContainsKey(service.URI));
        }

        [Fact]
        public void CSTASessionsSendAndReceiveRequestsAndHangUp()
        {
            CSTASession session = Get<CSTASession>((ok, err) => Ep.CSTASessions.CreateNewCSTASession("sip:csta@example.com", (s, c) => ok(c), err));
            Wait.Until(() => session.State == CSTASessionState.DVAS_ESTABLISHED);

            string response = null;
            // The handler keeps only the response text, while NextIncomingResponse is then
            // asserted to hold that same text.
            session.OnIncomingResponse += (s, id, request, r) => response = r;
            Done((ok, err) => session.SendRequest("<MakeCall><callingDevice>1</callingDevice></MakeCall>", ok, err));
            Wait.Until(() => response != null);
            Assert.Equal("<MakeCallResponse/>", response);
            Assert.Equal(response, session.NextIncomingResponse);

            // The injected request carries requestID 7, and SendResponse below answers it with
            // that same ID.
            Library.Engine.Notify("ICSTASessionEvents_OnIncomingRequest", "{session_CallID:'" + session.CallID + "',requestID:7,request:'<AnswerCall/>'}");
            Wait.Until(() => session.NextIncomingRequestID == 7);
            Assert.Equal("<AnswerCall/>", session.NextIncomingRequest);
            Done((ok, err) => session.SendResponse(7, "<AnswerCallResponse/>", ok, err));

            Done((ok, err) => session.Hangup(ok, err));
            Wait.Until(() => session.State == CSTASessionState.DVAS_FINISHED);
            Done((ok, err) => session.Remove(ok, err));
            Wait.Until(() => !Ep.CSTASessions.AsReadOnlyMap().ContainsKey(session.CallID));
        }

        [Fact]
        public void FECCAndPresentationRequestsNameTheirCall()
        {
            Call call = NewCall();
            // Presentation and FECC requests go through objects the call owns, so the call must be
            // established, as NewCall ensures, before they are sent.
            Assert.True(Get<bool>((ok, err) => call.FECCManager.IsPanSupported(1, (s, r) => ok(r), err)));
            Done((ok, err) => call.FECCManager.SendCommandPTZF(1, 500, ok, err));
            Done((ok, err) => call.OutgoingPresentation.StartMonitorPresentation(1, ok, err));
            Wait.Until(() => call.OutgoingPresentation.PresentationState == DVPresentationState.DVPS_ACTIVE);
            Done((ok, err) => call.OutgoingPresentation.StopPresentation(ok, err));
            Wait.Until(() => call.OutgoingPresentation.PresentationState == DVPresentationState.DVPS_INACTIVE);
            Done((ok, err) => call.IncomingPresentation.StopPresentation(ok, err));
        }

        [Fact]
        public void RegistrationNetworkingRelaysDiscoveryCertificatesAndUCExtensions()
        {
            // Named arguments leave the remaining optional parameters of SetSIPRegistration at
            // their defaults.
            Done((ok, err) => Ep.SIPRegistration.SetSIPRegistration("sip:me@example.com", onSuccess: ok, onError: err));
            Done((ok, err) => Ep.SIPRegistration.Enable(ok, err));
            Wait.Until(() => Ep.SIPRegistration.State == DVSIPRegistrationState.DV_Registered);

            Done((ok, err) => Ep.Networking.SetSIPCompatibilityMode(DVSIPCompatibilityMode.DVCM_LyncServer, ok, err));
            Done((ok, err) => Ep.Networking.SOCKSProxy.SetEnabled(true, ok, err));
            Assert.True(Ep.Networking.SOCKSProxy.Enabled);

            Done((ok, err) => Ep.IceFirewallTraversal.AddMediaRelay(DVMediaRelayType.DVMRT_IETF_TURN, "example.com", "turn.example.com", UDPPort: 3478, onSuccess: ok, onError: err));
            // The relay appears in the map through an event after the reply, so the map is awaited
            // before its single entry's host name and UDP port are checked.
            Wait.Until(() => Ep.IceFirewallTraversal.AsReadOnlyMap().Count == 1);
            MediaRelayInfoAttributes relay = Ep.IceFirewallTraversal.AsReadOnlyMap().Values.Single();
            Assert.Equal("turn.example.com", relay.HostName);
            Assert.Equal(3478, relay.UDPPort);
            Done((ok, err) => Ep.IceFirewallTraversal.RemoveAllMediaRelays(ok, err));
            Wait.Until(() => Ep.IceFirewallTraversal.AsReadOnlyMap().Count == 0);

            Done((ok, err) => Ep.ServerDiscoveryProvider.StartServerDiscovery("sip:me@example.com", onSuccess: ok, onError: err));
            Wait.Until(() => Ep.ServerDiscoveryProvider.State == DVServerDiscoveryState.DVSD_NotObtained);
            Done((ok, err) => Ep.CertificateProvider.ObtainCertificate("", "host", "epid", onSuccess: ok, onError: err));
            Wait.Until(() => Ep.CertificateProvider.ReasonCode == DVCertificateRetrievalReasonCode.DVCR_StsURINotDefined);
            // The expected value is a worked example of normalising: the spaces and parentheses of
            // "+1 (555) 0100" are dropped, the plus and digits are kept, and the result gets a
            // tel: prefix.
            Assert.Equal("tel:+15550100", Get<string>((ok, err) => Ep.MicrosoftUCExtensions.NormalizeDialString("+1 (555) 0100", (s, r) => ok(r), err)));
        }

        [Fact]
        public void CallLogCodecsDebugSettingsAndHardwareCaps()
        {
            // Purging first means the log holds only the two calls placed next.
            Done((ok, err) => Ep.CallLog.Purge(ok, err));
            NewCall();
            Call last = NewCall();
            // With two outbound calls logged, a limit of one entry combined with the descending
            // start-date sort should leave only the later call, which is why the single entry must
            // be last.
            Done((ok, err) => Ep.CallLog.Set(maxEntries: 1, onSuccess: ok, onError: err));
            List<CallInfo> log = Get<List<CallInfo>>((ok, err) => Ep.CallLog.Query(DVCallLogFilter.DVCLF_Outbound, DVCallLogSortOrder.DVCLSO_StartDateDescending, (s, r) => ok(r), err));
            Assert.Equal(last.CallID, log.Single().CallID);
            Done((ok, err) => Ep.CallLog.Purge(ok, err));
            // After a purge even the Any filter finds nothing.
            Assert.Empty(Get<List<CallInfo>>((ok, err) => Ep.CallLog.Query(DVCallLogFilter.DVCLF_Any, DVCallLogSortOrder.DVCLSO_StartDateAscending, (s, r) => ok(r), err)));

            Done((ok, err) => Ep.CodecSettings.SetOfferedCodecs("OPUS,G722", "H264", ok, err));
            Done((ok, err) => MediaEngineLibrary.Instance.DebugLogging.SetConfiguration("level=debug", ok, err));
            Done((ok, err) => MediaEngineLibrary.Instance.DebugLogging.Log(DVLogLevel.DVLL_Info, "tests", "hello", ok, err));
            Done((ok, err) => Ep.DebugMediaControls.SetAGC(true, ok, err));
            // The AGC flag is read straight after the reply, so setting it must already be
            // reflected when the success handler runs.
            Assert.True(Ep.DebugMediaControls.AGC);

            HardwareCaps caps = MediaEngineLibrary.Instance.HardwareCaps;
            Library.Engine.Notify("IEndpointEvents_OnTerminalSystemEnvironmentSet", "{TerminalSystemEnvironment:'x64',QoeXmlEndpointLine:'<Endpoint Name=\"me\"/>'}");
            // Both values come from the one notification, so after waiting for the QoE line the
            // environment can be asserted without another wait.
            Wait.Until(() => caps.QoeXmlEndpointLine == "<Endpoint Name=\"me\"/>");
            Assert.Equal("x64", caps.TerminalSystemEnvironment);
            Assert.Contains("USB Camera", Get<string>((ok, err) => caps.GetDevicesInformation((s, r) => ok(r), err)));
        }

        [Fact]
        public void LicenceRequestsAreRefusedToTheCallersErrorHandler()
        {
            Licensing licensing = Ep.Owner.Licensing;
            Assert.Equal(RmepError.FAULT, Refused(err => licensing.ActivateLicense("KEY", null, err)));
            Assert.Equal(RmepError.FAULT, Refused(err => licensing.UnlockLicense("CODE", null, err)));
            Assert.Equal(RmepError.FAULT, Refused(err => licensing.StartTrialPeriod(null, err)));
        }

        [Fact]
        public void MediaSourcesPlaybacksAndWindowHandles()
        {
            MediaSource source = Get<MediaSource>((ok, err) => Ep.MediaSourceManager.CreateMediaSource("tone", "tone.wav", (s, r) => ok(r), err));
            Assert.Equal("tone.wav", source.FileName);
            MediaPlayback playback = Get<MediaPlayback>((ok, err) => Ep.MediaPlaybackManager.CreateMediaPlayback((s, r) => ok(r), err));
            bool completed = false;
            playback.OnPlaybackCompleted += p => completed = true;
            Done((ok, err) => playback.SetMediaSource(source, ok, err));
            Done((ok, err) => playback.Play(ok, err));
            // Completion of playback comes only as the OnPlaybackCompleted event, so the flag set
            // by that handler is what the test waits on.
            Wait.Until(() => completed);
            Done((ok, err) => source.StreamingEnd(ok, err));
            Wait.Until(() => source.Complete);
            Done((ok, err) => Ep.MediaPlaybackManager.RemoveMediaPlayback(playback, ok, err));
            Wait.Until(() => !Ep.MediaPlaybackManager.AsReadOnlyMap().ContainsKey(playback.ID));

            WindowHandles windows = Ep.MediaControls.WindowHandles;
            // The WindowHandles object hangs off MediaControls, whose owner is the endpoint, so
            // two Owner steps lead back to Ep.
            Assert.Same(Ep, windows.Owner.Owner);
            Done((ok, err) => windows.Add(new IntPtr(0x1234), ok, err));
            Wait.Until(() => windows.AsReadOnlyList().Contains(new IntPtr(0x1234)));
            Done((ok, err) => windows.Remove(new IntPtr(0x1234), ok, err));
            // A count of zero assumes that the handle added above was the only one in the list.
            Wait.Until(() => windows.AsReadOnlyList().Count == 0);

            MediaCall mediaCall = Get<MediaCall>((ok, err) => Ep.MediaCalls.CreateNewCall("media-win", "sip:me@example.com", "sip:bob@example.com", (s, c) => ok(c), err));
            Done((ok, err) => mediaCall.SetPreviewWindowHandleEx(new IntPtr(7), new IntPtr(8), ok, err));
            Assert.Equal(new IntPtr(7), mediaCall.PreviewWindowHandle);
            // Setting the preview handle leaves the video handle untouched, still at IntPtr.Zero,
            // until it is set on its own.
            Assert.Equal(IntPtr.Zero, mediaCall.VideoWindowHandle);
            Done((ok, err) => mediaCall.SetVideoWindowHandleEx(new IntPtr(9), new IntPtr(8), ok, err));
            Assert.Equal(new IntPtr(9), mediaCall.VideoWindowHandle);
            Done((ok, err) => mediaCall.Remove(ok, err));
        }

        [Fact]
        public void EventsReachOnlyTheObjectTheirIDNames()
        {
            Call first = NewCall(), second = NewCall();
            int firstEvents = 0;
            first.OnCallState += (c, state, mode, next, reason, code) => firstEvents++;
            // Only the second call is named, so the first call must stay ESTABLISHED and its
            // handler must not run.
            Library.Engine.Notify("ICallEvents_OnCallState", "{call_CallID:'" + second.CallID + "',nState:'DVCS_FINISHED'}");
            Wait.Until(() => second.State == DVCallState.DVCS_FINISHED);
            Assert.Equal(DVCallState.DVCS_ESTABLISHED, first.State);

            CSTASession a = Get<CSTASession>((ok, err) => Ep.CSTASessions.CreateNewCSTASession("sip:a@example.com", (s, c) => ok(c), err));
            CSTASession b = Get<CSTASession>((ok, err) => Ep.CSTASessions.CreateNewCSTASession("sip:b@example.com", (s, c) => ok(c), err));
            Library.Engine.Notify("ICSTASessionEvents_OnIncomingResponseFailure", "{session_CallID:'" + b.CallID + "',failedRequestId:3,failedRequest:'<X/>',failedRequestSIPResultCode:486}");
            Wait.Until(() => b.FailedRequestSIPResultCode == 486);
            // The failure named b, so a's FailedRequestID keeps its value of 0.
            Assert.Equal(0, a.FailedRequestID);
            // This is checked last, after the later waits, so a call-state event routed to the
            // wrong call would already have been counted.
            Assert.Equal(0, firstEvents);
        }

        [Fact]
        public void DisconnectUnregistersTheObjectsOfTheLostConnection()
        {
            Call old = NewCall("same-call");
            int oldEvents = 0;
            old.OnCallState += (c, state, mode, next, reason, code) => oldEvents++;
            Reconnect();
            // The calls of the lost connection are dropped from the map when the library
            // reconnects.
            Assert.Empty(Ep.Calls.AsReadOnlyMap());

            // The engine of the new connection reuses the ID: only the new call may take its states.
            Call call = NewCall("same-call");
            Assert.NotSame(old, call);
            // NewCall waited for the new call to reach ESTABLISHED, so those state events have
            // arrived, and none of them reached the old object's handler.
            Assert.Equal(0, oldEvents);
        }

        [Fact]
        public void ParticipantsAreRoutedToTheirConference()
        {
            // Both conferences are created with no service (null).
            Conference a = Get<Conference>((ok, err) => Ep.Conferences.CreateNewConference(null, (s, c) => ok(c), err));
            Conference b = Get<Conference>((ok, err) => Ep.Conferences.CreateNewConference(null, (s, c) => ok(c), err));
            Library.Engine.Notify("IParticipantsEvents_OnParticipantCreated", "{conference_ID:'" + b.ID + "',participant:{URI:'sip:carol@example.com'},state:'DVPS_Connected'}");
            Wait.Until(() => b.Participants.AsReadOnlyMap().ContainsKey("sip:carol@example.com"));
            // The participant event names b through conference_ID, so a's participant list stays
            // empty.
            Assert.Empty(a.Participants.AsReadOnlyMap());

            Done((ok, err) => b.Remove(ok, err));
            Wait.Until(() => !Ep.Conferences.AsReadOnlyMap().ContainsKey(b.ID));
            // Removing the conference also clears its participants, while the test still holds the
            // Conference object.
            Assert.Empty(b.Participants.AsReadOnlyMap());
            Done((ok, err) => a.Remove(ok, err));
        }
    }
}
