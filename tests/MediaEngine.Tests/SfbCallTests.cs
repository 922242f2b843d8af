/*
 * Runs calls through the connector the way its host does, each on a private engine: SfbCall builds
 * a platform from SfbEngine, creates a call and its flow by member name through Com, and sinks the
 * flow's events. Each ChannelCreated also sinks that channel's own events, and every event is kept
 * as one text line. Tests drive the flow with helpers such as StartNegotiation, ProcessAnswer and
 * Complete, then poll the recorded lines with Wait.Until, because the flow answers on other
 * threads. EngineState and EngineCall reach the engine side of the same call through the shared
 * Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using MediaEngine.CEIP;
using MediaEngine.JsonRpc;
using MediaEngine.Model;
using SFBConnector;
using Xunit;

namespace MediaEngine.Tests
{
    /// <summary>
    /// A call and its flow as the SFB client makes them, on their own engine, with the flow's and
    /// its channels' events recorded as text (enum names without "MM_EX_", HRESULTs in hex).
    /// </summary>
    public sealed class SfbCall : IDisposable
    {
        /// <summary>
        /// Owns the engine and the engine address setting for this call; Dispose releases it only
        /// after the platform is shut down.
        /// </summary>
        public readonly SfbEngine Sfb = new SfbEngine();
        public readonly MediaPlatformExImpl Platform;
        /// <summary>
        /// Held as object because the interop interfaces are not visible here; every member is
        /// reached by name through Com.
        /// </summary>
        public readonly object Call, Flow;
        /// <summary>
        /// Passed as the flow's ID, and used again by EngineCall and EngineState as the engine's
        /// call ID, so it must be unique per instance.
        /// </summary>
        public readonly string Id = "sfb-" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// Keyed by media type without the prefix, for example "EMT_AUDIO"; filled from the
        /// ChannelCreated handler on another thread, so every access takes its lock.
        /// </summary>
        public readonly Dictionary<string, object> Channels = new Dictionary<string, object>();
        /// <summary>
        /// The SDP of the latest OfferReady and AnswerReady; either is null when the event carried
        /// none.
        /// </summary>
        public string Offer, Answer;
        /// <summary>
        /// Written by event handlers and read by test threads, so it is only touched under its
        /// lock.
        /// </summary>
        readonly List<string> events = new List<string>();

        /// <summary>
        /// The outgoing-call test passes MM_EX_SECL_REQUIRED, which makes the engine's offer use
        /// RTP/SAVP with a crypto line.
        /// </summary>
        public SfbCall(string securityLevel = "MM_EX_SECL_UNSUPPORTED")
        {
            Platform = Sfb.Start();
            // The trailing null is the out slot that Com.Out fills and returns.
            Call = Com.Out(Platform, "CreateMediaCall", "sip:alice@example.com", "sfbhost", false, 1u, null);
            Flow = Com.Out(Call, "CreateMediaFlow", Id, "sip:bob@example.com", Com.E(securityLevel), null);
            // The session collection is 1-based, so [1] is its first session; a null collection
            // leaves Offer null, and a[1] prints as "OfferReady 0".
            Com.On(Flow, "OfferReady", a => { Offer = a[2] == null ? null : ((MediaSessionDataExImpl)((MediaCollectionExImpl)a[2])[1]).DataBlob; Add("OfferReady", a[1]); });
            // Records the HRESULT, a flag and the change kind, for example "AnswerReady 0 False
            // MPC_NO_CHANGE".
            Com.On(Flow, "AnswerReady", a => { Answer = ((MediaSessionDataExImpl)a[3])?.DataBlob; Add("AnswerReady", a[1], a[2], a[4]); });
            // Records the provisional flag, the remote ID, the HRESULT and the acceptance, for
            // example "OnProcessAnswerDone True bob-1 0 True".
            Com.On(Flow, "OnProcessAnswerDone", a => Add("OnProcessAnswerDone", a[1], a[2], a[3], a[4]));
            Com.On(Flow, "OnCompleteNegotiationDone", a => Add("OnCompleteNegotiationDone", a[1], a[2]));
            Com.On(Flow, "ConnectivityChanged", a => Add("ConnectivityChanged", a[1]));
            Com.On(Flow, "NegotiationRequired", a => Add("NegotiationRequired"));
            Com.On(Flow, "ChannelCreated", a =>
            {
                // The type name without its prefix tags every later line of this channel, for
                // example "MediaChanged EMT_AUDIO MD_CAPTURE ...".
                string type = Com.Get(a[1], "MediaType").ToString().Replace("MM_EX_", "");
                lock (Channels)
                    Channels[type] = a[1];
                Com.On(a[1], "MediaChanged", m => Add("MediaChanged " + type, m[1], m[2], m[3]));
                Com.On(a[1], "OnSetProperty", m => Add("OnSetProperty " + type, m[1], m[2], m[3], m[4]));
                Com.On(a[1], "VideoSubscriptionChanged", m => Add("VideoSubscriptionChanged " + type, m[2]));
                // Recorded last, so once a test sees this line the channel is already in Channels
                // and its events are sinked.
                Add("ChannelCreated " + type);
            });
        }

        void Add(string name, params object[] args)
        {
            // Ints are written in hex, so an HRESULT of 0x80004005 held as a negative int prints
            // as "80004005"; null prints as empty; the prefix is stripped from every enum name and
            // from the event name too.
            string line = string.Join(" ", new[] { name }.Concat(args.Select(a => a is int ? ((int)a).ToString("X") : a + ""))).Replace("MM_EX_", "");
            lock (events)
                events.Add(line);
        }

        /// <summary>
        /// The events recorded so far whose text starts with the prefix.
        /// </summary>
        public List<string> Events(string prefix)
        {
            // Returns a copy taken under the lock, so callers can enumerate it while handlers keep
            // adding lines.
            lock (events)
                return events.Where(e => e.StartsWith(prefix)).ToList();
        }

        public void Await(string line)
        {
            // The prefix filter narrows the lines, then Contains demands an exact match, so "...
            // 0" does not match "... 0 True".
            Wait.Until(() => Events(line).Contains(line));
        }

        public object Channel(string type)
        {
            // Throws if the flow has not yet raised ChannelCreated for this type.
            lock (Channels)
                return Channels[type];
        }

        /// <summary>
        /// Media parameters from "TYPE CONFIG" pairs, e.g. "EMT_AUDIO MC_BIDIRECTIONAL".
        /// </summary>
        public static MediaCollectionExImpl Parameters(params string[] media)
        {
            MediaCollectionExImpl collection = new MediaCollectionExImpl();
            foreach (string[] fields in media.Select(m => m.Split(' ')))
            {
                MediaParameterExImpl parameter = new MediaParameterExImpl();
                Com.Set(parameter, "Type", Com.E("MM_EX_" + fields[0]));
                Com.Set(parameter, "Config", Com.E("MM_EX_" + fields[1]));
                // Index is the parameter's 0-based position, for example 0 for audio and 1 for
                // video.
                Com.Set(parameter, "Index", (uint)collection.Count);
                collection.AddToCollection(parameter);
            }
            return collection;
        }

        public bool SetParameters(params string[] media)
        {
            // Returns the flow's out bool; the rules tests see false until parameters change after
            // a negotiation, when a new one is needed.
            return (bool)Com.Out(Flow, "SetMediaParameters", Parameters(media));
        }

        public static string Sdp(params string[] lines)
        {
            // A fixed session header with CRLF line ends; each given media line gets its own CRLF
            // after it.
            return "v=0\r\no=- 7 1 IN IP4 10.0.0.2\r\ns=-\r\nc=IN IP4 10.0.0.2\r\nt=0 0\r\n" + string.Join("", lines.Select(l => l + "\r\n"));
        }

        public static MediaCollectionExImpl Sessions(string sdp)
        {
            MediaCollectionExImpl collection = new MediaCollectionExImpl();
            collection.AddToCollection(new MediaSessionDataExImpl(sdp, "example.org"));
            return collection;
        }

        public void StartNegotiation()
        {
            // Counting first makes a repeated negotiation wait for its own offer rather than
            // return on an earlier one.
            int offers = Events("OfferReady").Count;
            Com.Out(Flow, "StartNegotiation", false);
            Wait.Until(() => Events("OfferReady").Count > offers);
        }

        public bool ProcessAnswer(bool provisional, string remote, string sdp)
        {
            // Returns the flow's out bool, whether it took the answer; the outcome of the
            // negotiation arrives later as OnProcessAnswerDone.
            return (bool)Com.Out(Flow, "ProcessAnswer", provisional, false, false, remote, new MediaSessionDataExImpl(sdp, "example.org"));
        }

        /// <summary>
        /// Completes the negotiation and waits until the flow is connected.
        /// </summary>
        public void Complete()
        {
            Com.Call(Flow, "CompleteNegotiation", Com.E("MM_EX_NS_SUCCESS"));
            // Returns only once the flow reports connectivity, so the engine's call is established
            // afterwards.
            Await("ConnectivityChanged True");
        }

        /// <summary>
        /// An audio and video call placed and answered (by a far end that receives video only).
        /// </summary>
        public void Establish()
        {
            SetParameters("EMT_AUDIO MC_BIDIRECTIONAL", "EMT_MAINVIDEO MC_BIDIRECTIONAL");
            StartNegotiation();
            // The far end's a=recvonly makes this side send video and render none.
            Assert.True(ProcessAnswer(false, "bob-1", Sdp("m=audio 40000 RTP/AVP 0", "m=video 40010 RTP/AVP 96", "a=recvonly")));
            Complete();
        }

        /// <summary>
        /// The engine's call of the flow, null when it has none.
        /// </summary>
        public MediaCall EngineCall
        {
            // Reads the endpoint's call map on the library dispatcher; TryGetValue yields null
            // once the engine has dropped the call.
            get { return Library.OnDispatcher(() => MediaEngineLibrary.Instance.Endpoint.MediaCalls.AsReadOnlyMap().TryGetValue(Id, out MediaCall call) ? call : null); }
        }

        /// <summary>
        /// Makes the engine report a state of the call, with the given modes and error.
        /// </summary>
        public void EngineState(string state, string audioMode = "DVMM_SENDRECV", string videoMode = "DVMM_SENDRECV", string lastError = "DVMLE_Success")
        {
            // The JSON is built by concatenation with no escaping, so every argument must be a
            // plain enum name.
            Sfb.Engine.Notify("IMediaCallEvents_OnCallState", "{\"call_CallID\":\"" + Id + "\",\"OfferAnswerState\":\"" + state + "\",\"AudioMode\":\"" + audioMode +
                "\",\"VideoMode\":\"" + videoMode + "\",\"LastError\":\"" + lastError + "\"}");
        }

        public void Dispose()
        {
            // The platform shuts down while its engine still answers; the engine and its files go
            // after.
            Platform.Shutdown();
            Sfb.Dispose();
        }
    }

    /// <summary>
    /// Calls through the plug-in, each job as the SFB client drives it.
    /// </summary>
    public class SfbCallTests
    {
        [Fact]
        public void OutgoingCallIsOfferedAnsweredAndEstablished()
        {
            // Required security makes the engine offer encrypted media.
            using (SfbCall c = new SfbCall("MM_EX_SECL_REQUIRED"))
            {
                // False before any negotiation: these first parameters need no renegotiation.
                Assert.False(c.SetParameters("EMT_AUDIO MC_BIDIRECTIONAL", "EMT_MAINVIDEO MC_BIDIRECTIONAL"));
                c.StartNegotiation();
                // Both channels exist before the offer is reported, and the offer's HRESULT is 0.
                Assert.Equal(new[] { "ChannelCreated EMT_AUDIO", "ChannelCreated EMT_MAINVIDEO", "OfferReady 0" }, c.Events("ChannelCreated").Concat(c.Events("OfferReady")));
                // The engine's offer: audio and video, encrypted as the required security level asks.
                Assert.Contains("m=audio 50000 RTP/SAVP", c.Offer);
                Assert.Contains("m=video 50010 RTP/SAVP", c.Offer);
                Assert.Contains("a=crypto:1 AES_CM_128_HMAC_SHA1_80", c.Offer);

                // The answer matches the offer's encrypted profile, and its a=recvonly refuses
                // video toward this side.
                Assert.True(c.ProcessAnswer(false, "bob-1", SfbCall.Sdp("m=audio 40000 RTP/SAVP 0", "m=video 40010 RTP/SAVP 96", "a=recvonly")));
                c.Await("OnProcessAnswerDone False bob-1 0 True");
                c.Complete();
                // Records the status and HRESULT 0, once.
                Assert.Equal(new[] { "OnCompleteNegotiationDone NS_SUCCESS 0" }, c.Events("OnCompleteNegotiationDone"));
                Assert.Equal(DVMediaCallOfferAnswerState.DVMCOAS_Established, c.EngineCall.OfferAnswerState);
                // The far end receives video only: this side sends it and renders none.
                Assert.Equal(new[]
                {
                    "MediaChanged EMT_AUDIO MD_CAPTURE ME_STREAM_ACTIVE ME_CAUSE_UNKNOWN", "MediaChanged EMT_AUDIO MD_RENDER ME_STREAM_ACTIVE ME_CAUSE_UNKNOWN",
                    "MediaChanged EMT_MAINVIDEO MD_CAPTURE ME_STREAM_ACTIVE ME_CAUSE_UNKNOWN", "MediaChanged EMT_MAINVIDEO MD_RENDER ME_STREAM_STOPPED ME_CAUSE_UNKNOWN"
                }, c.Events("MediaChanged"));
                // The video channel is connected although only its capture side runs.
                Assert.Equal("MM_EX_CS_CONNECTED", Com.Get(c.Channel("EMT_MAINVIDEO"), "State").ToString());
            }
        }

        [Fact]
        public void IncomingOfferGetsTheEnginesAnswer()
        {
            using (SfbCall c = new SfbCall())
            {
                // The client takes the audio of an audio and video offer.
                object[] args = { false, false, SfbCall.Parameters("EMT_AUDIO MC_BIDIRECTIONAL"), SfbCall.Sessions(SfbCall.Sdp("m=audio 40000 RTP/AVP 0", "a=sendonly", "m=video 40010 RTP/AVP 96")), null, null };
                Com.Call(c.Flow, "GetAnswer", args);
                Assert.Equal("MM_EX_MPC_NO_CHANGE", args[5].ToString());
                c.Await("AnswerReady 0 False MPC_NO_CHANGE");
                // The engine answers with its own port and payload types.
                Assert.Contains("m=audio 50000 RTP/AVP 0 101", c.Answer);
                // The offer's a=sendonly makes the answer receive only.
                Assert.Contains("a=recvonly", c.Answer);
                // Port 0 refuses video, since the client's parameters carry audio only.
                Assert.Contains("m=video 0 RTP/AVP 96", c.Answer);

                c.Complete();
                // The channel takes the negotiated direction, not the MC_BIDIRECTIONAL the client
                // asked for.
                Assert.Equal("MM_EX_MC_RECEIVE_FROM_PEER", Com.Get(c.Channel("EMT_AUDIO"), "MediaConfig").ToString());
                Assert.Equal(new[] { "MediaChanged EMT_AUDIO MD_CAPTURE ME_STREAM_STOPPED ME_CAUSE_UNKNOWN", "MediaChanged EMT_AUDIO MD_RENDER ME_STREAM_ACTIVE ME_CAUSE_UNKNOWN" }, c.Events("MediaChanged"));
            }
        }

        [Fact]
        public void ChannelControlsReachTheEngineAndTheService()
        {
            using (RunningService service = new RunningService())
            using (SfbCall c = new SfbCall())
            {
                // Private field read by reflection so the test can watch the service's metric
                // responses.
                JsonRpcClient jsonRpc = (JsonRpcClient)typeof(MediaPlatformExImpl).GetField("jsonRpcClient", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c.Platform);
                List<bool> kept = new List<bool>();
                // Responses arrive on another thread, hence the lock; each metric update adds its
                // boolean result.
                jsonRpc.OnResponse += (sender, response, request) => { if (request.Method == CeipSettings.MethodUpdateCeipMetrics) lock (kept) kept.Add(response.getResult<bool>()); };
                c.Establish();
                object audio = c.Channel("EMT_AUDIO"), video = c.Channel("EMT_MAINVIDEO");

                // Devices: the engine's call uses them, and the service keeps their metrics.
                Com.Call(audio, "AttachDevice", Com.E("MM_EX_AP_MIC"), SfbEngine.Device(c.Platform, "Headset Microphone"));
                Com.Call(audio, "AttachDevice", Com.E("MM_EX_AP_SINK"), SfbEngine.Device(c.Platform, "Speakers"));
                Com.Call(video, "AttachDevice", Com.E("MM_EX_AP_CAMERA"), SfbEngine.Device(c.Platform, "USB Camera"));
                MediaCall call = c.EngineCall;
                Wait.Until(() => call.AudioCaptureDevice?.Name == "Headset Microphone" && call.AudioPlaybackDevice?.Name == "Speakers" && call.VideoCaptureDevice?.Name == "USB Camera");
                // One metric update per attached device: three, each kept.
                Wait.Until(() => { lock (kept) return kept.Count == 3 && kept.All(k => k); });

                // Mute is pending until the engine has done it, unmute as well.
                foreach (bool mute in new[] { true, false })
                {
                    // The first call throws E_MM_PENDING; the result arrives later as
                    // OnSetProperty with HRESULT 0.
                    COMException pending = Assert.Throws<COMException>(() => Com.Call(audio, "SetProperty", Com.E("MM_EX_CHANNEL_PROPERTY_STREAM_PAUSED"), Com.E("MM_EX_MD_CAPTURE"), mute, null));
                    Assert.Equal(COMErrorCodes.E_MM_PENDING, pending.ErrorCode);
                    c.Await("OnSetProperty EMT_AUDIO CHANNEL_PROPERTY_STREAM_PAUSED MD_CAPTURE " + mute + " 0");
                    // After completion QueryProperty reports the new state.
                    Assert.Equal(mute, Com.Out(audio, "QueryProperty", Com.E("MM_EX_CHANNEL_PROPERTY_STREAM_PAUSED"), Com.E("MM_EX_MD_CAPTURE")));
                }
                Com.Call(audio, "SendDtmfTone", Com.E("MM_EX_DTMF_TONE_5"));

                // A manual subscription to a video source, confirmed by the engine.
                Com.Call(video, "SetProperty", Com.E("MM_EX_CHANNEL_PROPERTY_VIDEO_SOURCE_ID"), Com.E("MM_EX_MD_RENDER"), 7u, null);
                // Source ID 7 with subscription mode 2 makes the engine confirm the subscription
                // to source 7.
                Com.Call(video, "SetProperty", Com.E("MM_EX_CHANNEL_PROPERTY_VIDEO_SUBSCRIPTION_MODE"), Com.E("MM_EX_MD_RENDER"), 2u, null);
                c.Await("VideoSubscriptionChanged EMT_MAINVIDEO 7");
                Assert.Equal(7u, Com.Out(video, "QueryProperty", Com.E("MM_EX_CHANNEL_PROPERTY_VIDEO_SOURCE_ID"), Com.E("MM_EX_MD_RENDER")));

                // QoE lines (the endpoint's marked as the remote engine's), diagnostics, dominant speakers.
                Wait.Until(() => call.QoeXmlAudioMediaLine != null);
                Assert.Contains("Mode=\"DVMM_SENDRECV\"", (string)Com.Out(audio, "GetQoeXmlMediaLine"));
                // SENDONLY because the far end receives video only.
                Assert.Contains("Mode=\"DVMM_SENDONLY\"", (string)Com.Out(video, "GetQoeXmlMediaLine"));
                c.Sfb.Engine.Notify("IEndpointEvents_OnTerminalSystemEnvironmentSet", "{\"QoeXmlEndpointLine\":\"<Endpoint xmlns:v2=\\\"ms-rtcp-metrics.v2\\\" v2:OS=\\\"Linux\\\"/>\"}");
                Wait.Until(() => (MediaEngineLibrary.Instance.HardwareCaps.QoeXmlEndpointLine ?? "").Contains("Linux"));
                // The platform prefixes the OS value that the engine reported.
                Assert.Contains("v2:OS=\"HDXRTME: Linux\"", (string)Com.Out(c.Call, "GetQoeXmlEndpointLine"));
                Assert.False((bool)Com.Get(Com.Out(audio, "GetDiagnosticData"), "ConnectivityCheckFailed"));
                List<string> speakers = new List<string>();
                Com.On(c.Call, "DominantSpeakerChanged", a => speakers.Add(a[1] + ":" + string.Join(",", ((MediaCollectionExImpl)a[2]).MediaObjects)));
                // The engine's timeStamp is in seconds since 1970.
                c.Sfb.Engine.Notify("IMediaCallEvents_OnDominantSpeakerChanged", "{\"call_CallID\":\"" + c.Id + "\",\"speakerList\":\"3,5\",\"timeStamp\":\"60\"}");
                Wait.Until(() => speakers.Count == 1);
                // 60 seconds after 1970-01-01 as a UTC file time, then the speaker list "3,5".
                Assert.Equal(new DateTime(1970, 1, 1, 0, 1, 0).ToFileTimeUtc() + ":3,5", speakers[0]);
            }
        }

        /// <summary>
        /// Under Mono only the empty window can be followed: a real handle needs Win32 to check it.
        /// </summary>
        [Fact]
        public void VideoWindowsGoToTheEngine()
        {
            using (SfbCall c = new SfbCall())
            {
                c.Establish();
                // One sink device attached for playback and preview, so both windows come from it.
                object video = c.Channel("EMT_MAINVIDEO"), sink = Com.Out(c.Platform, "CreateVideoSinkDevice");
                Com.Call(video, "AttachDevice", Com.E("MM_EX_AP_SINK"), sink);
                Com.Call(video, "AttachDevice", Com.E("MM_EX_AP_PREVIEW"), sink);
                // Render context 0 is the empty window, the only one this test can follow.
                Com.Call(sink, "SetRenderContext", 0);
                // Each window is tracked on the call's endpoint once the engine took its handle.
                FieldInfo endpoint = typeof(MediaEngine.WindowTracking.RemoteWindow).GetField("endpoint", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (string window in new[] { "videoPlaybackWindow", "videoPreviewWindow" })
                {
                    // Reads each window's private object from the channel, then waits for its
                    // endpoint to become the library's endpoint.
                    object remote = typeof(MediaChannelExImpl).GetField(window, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(video);
                    Wait.Until(() => endpoint.GetValue(remote) == MediaEngineLibrary.Instance.Endpoint);
                }
                // The preview query returns the very sink object that was attached.
                Assert.Same(sink, Com.Out(video, "QueryDevice", Com.E("MM_EX_AP_PREVIEW")));
            }
        }

        [Fact]
        public void TerminateEndsChannelsFlowAndCall()
        {
            using (SfbCall c = new SfbCall())
            {
                c.Establish();
                // The flow ends before the call, as the host does it.
                Com.Call(c.Flow, "Terminate");
                Com.Call(c.Call, "Terminate");
                Wait.Until(() => c.EngineCall == null);
                c.Await("ConnectivityChanged False");
                // Four stops, capture and render for each of the two channels, all caused by the
                // local request.
                Assert.Equal(4, c.Events("MediaChanged").Count(e => e.EndsWith("ME_STREAM_STOPPED ME_CAUSE_LOCAL_REQUEST")));
                // Terminating leaves no ringback helper on the platform.
                lock (c.Platform.ringbackHelpers)
                    Assert.Empty(c.Platform.ringbackHelpers);
            }
        }
    }
}
