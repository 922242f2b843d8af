using System.Linq;
using System.Runtime.InteropServices;
using SFBConnector;
using Xunit;

namespace MediaEngine.Tests
{
    /// <summary>
    /// The rules a call's flow rests on (late-bound, see Com).
    /// </summary>
    public class SfbCallRulesTests
    {
        /// <summary>
        /// Established media takes the negotiated directions (none stops the channel); a re-invite
        /// asks for a negotiation; a failure stops the channels with the engine's reason.
        /// </summary>
        [Fact]
        public void EngineStatesMapToTheFlowAndItsChannels()
        {
            using (SfbCall c = new SfbCall())
            {
                c.SetParameters("EMT_AUDIO MC_BIDIRECTIONAL", "EMT_MAINVIDEO MC_BIDIRECTIONAL");
                c.StartNegotiation();
                c.EngineState("DVMCOAS_EstablishedICEReinviteNeeded", "DVMM_RECVONLY", "DVMM_INVALID");
                c.Await("NegotiationRequired");
                Assert.Equal(new[]
                {
                    "MediaChanged EMT_AUDIO MD_CAPTURE ME_STREAM_STOPPED ME_CAUSE_UNKNOWN", "MediaChanged EMT_AUDIO MD_RENDER ME_STREAM_ACTIVE ME_CAUSE_UNKNOWN",
                    "MediaChanged EMT_MAINVIDEO MD_CAPTURE ME_STREAM_STOPPED ME_CAUSE_UNKNOWN", "MediaChanged EMT_MAINVIDEO MD_RENDER ME_STREAM_STOPPED ME_CAUSE_UNKNOWN"
                }, c.Events("MediaChanged"));
                Assert.Equal(new[] { "ConnectivityChanged True" }, c.Events("ConnectivityChanged"));

                c.EngineState("DVMCOAS_Failed", lastError: "DVMLE_ICEProbingFailed");
                c.Await("ConnectivityChanged False");
                Assert.Equal(2, c.Events("MediaChanged EMT_AUDIO").Count(e => e.EndsWith("ME_STREAM_STOPPED ME_CAUSE_CONNECTIVITY_CHECK_FAILURE")));
                Assert.True((bool)Com.Get(Com.Out(c.Channel("EMT_AUDIO"), "GetDiagnosticData"), "ConnectivityCheckFailed"));
                c.EngineState("DVMCOAS_Failed", lastError: "DVMLE_EncrypriptionPolicyMismatch");
                Wait.Until(() => c.Events("MediaChanged EMT_MAINVIDEO").Count(e => e.EndsWith("ME_CAUSE_CRYPTO")) == 2);
            }
        }

        /// <summary>
        /// The flow takes only an SDP answer to its own offer; the engine decides whether it fits
        /// (its media lines in the offer's order) and takes one final answer. An offer whose media
        /// the policy refuses gets no answer.
        /// </summary>
        [Fact]
        public void AnswersAreAcceptedOnlyWhenTheyFitAnOffer()
        {
            using (SfbCall c = new SfbCall())
            {
                string answer = SfbCall.Sdp("m=audio 40000 RTP/AVP 0");
                Assert.False(c.ProcessAnswer(false, "bob-1", answer));
                c.SetParameters("EMT_AUDIO MC_BIDIRECTIONAL");
                c.StartNegotiation();
                MediaSessionDataExImpl notSdp = new MediaSessionDataExImpl(answer, "example.org") { ContentType = "text/plain" };
                Assert.False((bool)Com.Out(c.Flow, "ProcessAnswer", false, false, false, "bob-1", notSdp));

                Assert.True(c.ProcessAnswer(true, "bob-1", SfbCall.Sdp("m=audio 40000 RTP/AVP 0", "m=video 40010 RTP/AVP 96")));
                c.Await("OnProcessAnswerDone True bob-1 80004005 False");
                Assert.True(c.ProcessAnswer(true, "bob-1", answer));
                c.Await("OnProcessAnswerDone True bob-1 0 True");
                Assert.True(c.ProcessAnswer(false, "bob-1", answer));
                c.Await("OnProcessAnswerDone False bob-1 0 True");
                Assert.True(c.ProcessAnswer(false, "carol-1", answer));
                c.Await("OnProcessAnswerDone False carol-1 80004005 False");

                object[] args = { false, false, null, SfbCall.Sessions(SfbCall.Sdp("m=audio 40000 RTP/SAVP 0")), null, null };
                Com.Call(c.Flow, "GetAnswer", args);
                c.Await("AnswerReady 80004005 False MPC_NO_CHANGE");
                Wait.Until(() => c.Events("MediaChanged EMT_AUDIO").Count(e => e.EndsWith("ME_CAUSE_CRYPTO")) == 2);
            }
        }

        /// <summary>
        /// A mute is pending until the engine has done it; a failed one reports its error and
        /// leaves the state; asking for the state it has is done at once.
        /// </summary>
        [Fact]
        public void MuteCompletesWithTheEnginesResult()
        {
            using (SfbCall c = new SfbCall())
            {
                c.Establish();
                object audio = c.Channel("EMT_AUDIO");
                object paused = Com.E("MM_EX_CHANNEL_PROPERTY_STREAM_PAUSED"), render = Com.E("MM_EX_MD_RENDER");
                Assert.Throws<COMException>(() => Com.Call(audio, "SetProperty", paused, render, true, null));
                c.Await("OnSetProperty EMT_AUDIO CHANNEL_PROPERTY_STREAM_PAUSED MD_RENDER True 0");
                Com.Call(audio, "SetProperty", paused, render, true, null);

                // The engine no longer has the call.
                Com.Call(c.Flow, "Terminate");
                Wait.Until(() => c.EngineCall == null);
                Assert.Throws<COMException>(() => Com.Call(audio, "SetProperty", paused, render, false, null));
                c.Await("OnSetProperty EMT_AUDIO CHANNEL_PROPERTY_STREAM_PAUSED MD_RENDER False " + COMErrorCodes.E_MM_INVALIDSTATE.ToString("X"));
                Assert.Equal(true, Com.Out(audio, "QueryProperty", paused, render));
                Assert.Single(c.Events("OnSetProperty EMT_AUDIO CHANNEL_PROPERTY_STREAM_PAUSED MD_RENDER True"));
            }
        }

        /// <summary>
        /// Audio and main video get one channel each, however often negotiated; other media none.
        /// Parameters changed after the first negotiation need another; a media type that an
        /// answer adds is a new modality.
        /// </summary>
        [Fact]
        public void EachMediaTypeGetsOneChannel()
        {
            using (SfbCall c = new SfbCall())
            {
                Assert.False(c.SetParameters("EMT_AUDIO MC_BIDIRECTIONAL", "EMT_APPLICATION_SHARING MC_BIDIRECTIONAL"));
                c.StartNegotiation();
                Assert.False(c.SetParameters("EMT_AUDIO MC_BIDIRECTIONAL", "EMT_APPLICATION_SHARING MC_BIDIRECTIONAL"));

                // The far end adds video; this side takes it to receive only.
                object[] args = { false, false, SfbCall.Parameters("EMT_AUDIO MC_BIDIRECTIONAL", "EMT_MAINVIDEO MC_RECEIVE_FROM_PEER"), SfbCall.Sessions(SfbCall.Sdp("m=audio 40000 RTP/AVP 0", "m=video 40010 RTP/AVP 96")), null, null };
                Com.Call(c.Flow, "GetAnswer", args);
                Assert.Equal("MM_EX_MPC_NEW_MODALITY", args[5].ToString());
                c.Await("AnswerReady 0 False MPC_NEW_MODALITY");
                c.StartNegotiation();
                Assert.Contains("m=video 50010 RTP/AVP 96", c.Offer);
                Assert.Contains("a=recvonly", c.Offer);
                Assert.Equal(new[] { "ChannelCreated EMT_AUDIO", "ChannelCreated EMT_MAINVIDEO" }, c.Events("ChannelCreated"));
                Assert.Equal(2, Com.Get(Com.Out(c.Flow, "QueryMediaChannels"), "Count"));
                Assert.True(c.SetParameters("EMT_AUDIO MC_BIDIRECTIONAL"));
            }
        }
    }
}
