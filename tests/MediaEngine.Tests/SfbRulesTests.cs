using System;
using System.Runtime.InteropServices;
using MediaEngine.Model;
using SFBConnector;
using Xunit;

namespace MediaEngine.Tests
{
    /// <summary>
    /// One platform started on its own engine for the rules below.
    /// </summary>
    public sealed class SfbPlatformFixture : IDisposable
    {
        public readonly SfbEngine Sfb = new SfbEngine();
        public readonly MediaPlatformExImpl Platform;

        public SfbPlatformFixture()
        {
            Platform = Sfb.Start();
        }

        public void Dispose()
        {
            Platform.Shutdown();
            Sfb.Dispose();
        }
    }

    /// <summary>
    /// The rules the connector's jobs rest on (late-bound, see Com).
    /// </summary>
    public class SfbRulesTests : IClassFixture<SfbPlatformFixture>
    {
        readonly MediaPlatformExImpl platform;

        public SfbRulesTests(SfbPlatformFixture fixture)
        {
            platform = fixture.Platform;
        }

        /// <summary>
        /// Both arguments are masks: each type and each direction in them adds its devices.
        /// </summary>
        [Fact]
        public void DevicesAreFilteredByTypeAndDirection()
        {
            Func<uint, uint, string> names = (types, directions) => string.Join(",", SfbEngine.Query(platform, types, directions).ConvertAll(SfbEngine.Name));
            Assert.Equal("Headset Microphone,Desk Microphone", names(0x10000, 1));
            Assert.Equal("Headset Earphone,Speakers", names(0x10000, 2));
            Assert.Equal("USB Camera", names(0x20000, 3));
            Assert.Equal("Headset Microphone,Desk Microphone,USB Camera", names(0x30000, 1));
            Assert.Equal("", names(0x20000, 2));
            Assert.Equal("", names(0x40000, 3));
        }

        /// <summary>
        /// Index 1 is the first item, as COM collections count; outside 1..Count there is nothing.
        /// </summary>
        [Fact]
        public void CollectionsCountFromOne()
        {
            MediaCollectionExImpl collection = new MediaCollectionExImpl();
            Assert.Null(collection[1]);
            collection.AddToCollection("first");
            collection.AddToCollection("second");
            Assert.Equal(2, collection.Count);
            Assert.Equal("first", collection[1]);
            Assert.Equal("second", collection[2]);
            Assert.Null(collection[0]);
            Assert.Null(collection[3]);
        }

        /// <summary>
        /// The client's media config becomes the engine's mode of the call (both directions is the
        /// engine's SENDRECV, not RECVONLY|SENDONLY) and maps back.
        /// </summary>
        [Fact]
        public void MediaParameterConfigMapsToTheCallsMode()
        {
            MediaCall call = null;
            MediaEngineLibrary.Instance.Endpoint.MediaCalls.CreateNewCall("sfb-modes", "sip:me@example.com", "sip:bob@example.com", (s, c) => call = c);
            Wait.Until(() => call != null);
            var modes = new[]
            {
                Tuple.Create("MM_EX_MC_NO_ACTIVE_MEDIA", DVMediaMode.DVMM_INVALID),
                Tuple.Create("MM_EX_MC_RECEIVE_FROM_PEER", DVMediaMode.DVMM_RECVONLY),
                Tuple.Create("MM_EX_MC_SEND_TO_PEER", DVMediaMode.DVMM_SENDONLY),
                Tuple.Create("MM_EX_MC_BIDIRECTIONAL", DVMediaMode.DVMM_SENDRECV),
            };
            foreach (var mode in modes)
            {
                MediaParameterExImpl given = new MediaParameterExImpl(), parameter = new MediaParameterExImpl();
                Com.Set(given, "Config", Com.E(mode.Item1));
                Com.Set(given, "Type", Com.E("MM_EX_EMT_AUDIO"));
                Com.Call(parameter, "SetMediaParameters", given);
                parameter.UpdateMediaCall(ref call);
                Assert.Equal(mode.Item2, call.AllowedAudioMode);
                Assert.Equal(mode.Item1, typeof(MediaParameterExImpl).GetMethod("DVMediaModeToMediaConfig", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, new object[] { mode.Item2 }).ToString());
            }
        }

        /// <summary>
        /// A null device (the device was unplugged) detaches what was attached and is no error;
        /// a device the attach point cannot take still is.
        /// </summary>
        [Fact]
        public void AttachingNoDeviceDetaches()
        {
            MediaPlatformExImpl self = platform;
            MediaChannelExImpl audio = new MediaChannelExImpl(ref self), video = new MediaChannelExImpl(ref self);
            Com.Set(audio, "MediaType", Com.E("MM_EX_EMT_AUDIO"));
            Com.Set(video, "MediaType", Com.E("MM_EX_EMT_MAINVIDEO"));
            object microphone = SfbEngine.Device(platform, "Headset Microphone");
            Com.Call(audio, "AttachDevice", Com.E("MM_EX_AP_MIC"), microphone);
            Assert.Same(microphone, Com.Out(audio, "QueryDevice", Com.E("MM_EX_AP_MIC")));

            Com.Call(audio, "AttachDevice", Com.E("MM_EX_AP_MIC"), null);
            Assert.Null(Com.Out(audio, "QueryDevice", Com.E("MM_EX_AP_MIC")));
            Com.Call(video, "AttachDevice", Com.E("MM_EX_AP_PREVIEW"), null);

            object sink = Com.Out(platform, "CreateVideoSinkDevice");
            COMException refused = Assert.Throws<COMException>(() => Com.Call(audio, "AttachDevice", Com.E("MM_EX_AP_MIC"), sink));
            Assert.Equal(unchecked((int)0x80070057), refused.ErrorCode);
        }
    }
}
