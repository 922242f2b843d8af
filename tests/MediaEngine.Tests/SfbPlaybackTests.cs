/*
 * Drives the SFB connector's platform through Com.Out, Com.Call and Com.On against a running
 * engine, then checks two things: the playback and source maps of the MediaEngineLibrary endpoint,
 * and the JSON the engine writes next to its devices file. Wave writes the tone files that sounds
 * and players read, Engine reads that JSON, and Playbacks and Sources list the current map values.
 * Effects arrive asynchronously, so each check polls with Wait.Until before asserting. The second
 * class covers source reuse, missing files, device choice and relay-candidate detection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using MediaEngine.Model;
using MediaEngine.RMEP;
using Newtonsoft.Json.Linq;
using SFBConnector;
using Xunit;

namespace MediaEngine.Tests
{
    /// <summary>
    /// Sounds, a file as a call's microphone and the edge fallback check, as the SFB client drives
    /// the platform, each with its own engine.
    /// </summary>
    public class SfbPlaybackTests
    {
        /// <summary>
        /// A WAV file of 16-bit PCM, mono at 8 kHz: a tone of the given length and pitch.
        /// </summary>
        internal static string Wave(int ms, int hz = 440, string file = null)
        {
            // A GUID in the default name gives each call its own file; a given path is truncated
            // by File.Create and rewritten, which the reuse test relies on.
            file = file ?? Path.Combine(Path.GetTempPath(), "sound-" + Guid.NewGuid().ToString("N") + ".wav");
            // At 8000 samples a second there are 8 samples per millisecond, so 1000 ms gives 8000
            // samples and 16000 data bytes.
            int samples = 8 * ms;
            using (BinaryWriter writer = new BinaryWriter(File.Create(file)))
            {
                // Writing a char array puts one byte per ASCII letter, as the RIFF chunk tags
                // need.
                writer.Write("RIFF".ToCharArray());
                // The RIFF size counts the 36 header bytes after this field plus the data, so 1000
                // ms gives 36 + 16000 = 16036.
                writer.Write(36 + 2 * samples);
                writer.Write("WAVEfmt ".ToCharArray());
                // fmt chunk of 16 bytes, format tag 1 for PCM, then one channel.
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                // Sample rate 8000, byte rate 16000 (8000 samples × 2 bytes), block align 2 and 16
                // bits per sample.
                writer.Write(8000);
                writer.Write(16000);
                writer.Write((short)2);
                writer.Write((short)16);
                writer.Write("data".ToCharArray());
                // Data chunk length in bytes, two per sample.
                writer.Write(2 * samples);
                // Amplitude 8000 stays well inside the 16-bit range; i / 8000 is the sample's time
                // in seconds.
                for (int i = 0; i < samples; i++)
                    writer.Write((short)(8000 * Math.Sin(2 * Math.PI * hz * i / 8000)));
            }
            return file;
        }

        /// <summary>
        /// The engine's sources and playbacks as the stand-in writes them; null while it writes.
        /// </summary>
        internal static JObject Engine(SfbEngine sfb)
        {
            try
            {
                // The JSON sits beside the devices file with ".playback.json" appended to its
                // name.
                return JObject.Parse(File.ReadAllText(sfb.DevicesFile + ".playback.json"));
            }
            catch (Exception)
            {
                // A missing or partly written file fails to read or parse and gives null, so
                // callers use ?. and keep polling.
                return null;
            }
        }

        /// <summary>
        /// Re-enumerated on each use, so every Wait.Until condition sees the manager's current
        /// playbacks.
        /// </summary>
        internal static IEnumerable<MediaPlayback> Playbacks
        {
            get { return MediaEngineLibrary.Instance.Endpoint.MediaPlaybackManager.AsReadOnlyMap().Values; }
        }

        internal static IEnumerable<MediaSource> Sources
        {
            get { return MediaEngineLibrary.Instance.Endpoint.MediaSourceManager.AsReadOnlyMap().Values; }
        }

        /// <summary>
        /// Creates a sound playback object for the named sound and file; loop selects repeated
        /// play.
        /// </summary>
        static object Sound(MediaPlatformExImpl platform, string sound, string file, bool loop)
        {
            return Com.Out(platform, "CreateSoundPlayback", Com.E(sound), file, loop);
        }

        [Fact]
        public void SoundsStreamTheFilePlayOnTheirDeviceStopLoopCompleteAndShutDown()
        {
            // One second of tone: 16000 data bytes, which the source checks below depend on.
            string wav = Wave(1000);
            using (SfbEngine sfb = new SfbEngine())
            {
                MediaPlatformExImpl platform = sfb.Start();
                try
                {
                    // A ringing sound plays once, completes and releases itself.
                    object ringing = Sound(platform, "MM_EX_RINGING_SOUND", wav, false);
                    // Collects the first argument of every completion event; the final assertion
                    // expects only the ringing sound's.
                    List<object> completed = new List<object>();
                    Com.On(ringing, "OnPlaybackCompleted", a => completed.Add(a[0]));
                    Com.Call(ringing, "Play");
                    // Done means the completion event fired, the playback was removed and its
                    // source finished streaming.
                    Wait.Until(() => completed.Count == 1 && Playbacks.Count() == 0 && Sources.Any(s => s.Complete));

                    // The second of audio went into a source named by the file's hash, in frames
                    // of 60 ms (480 samples).
                    string hash;
                    // The source ID is the lowercase hex SHA-1 of the file's bytes, with
                    // BitConverter's dashes removed.
                    using (FileStream stream = File.OpenRead(wav))
                        hash = BitConverter.ToString(SHA1.Create().ComputeHash(stream)).Replace("-", "").ToLower();
                    // Single also asserts that exactly one source was streamed.
                    JObject source = (JObject)Engine(sfb)["sources"].Single();
                    // A 60 ms frame at 8 kHz is 480 samples or 960 bytes; 16000 / 960 = 16.67, so
                    // 17 frames, the last one partial.
                    Assert.Equal(new object[] { hash, wav, "L16/8000/1", 60, 17, 16000 },
                        new object[] { (string)source["ID"], (string)source["FileName"], (string)source["Codec"], (int)source["FrameDuration"], (int)source["Frames"], (int)source["Bytes"] });

                    // A looping sound of the same file plays it again on the audio output until
                    // stopped or paused, then shuts down.
                    object hold = Sound(platform, "MM_EX_ON_HOLD_SOUND", wav, true);
                    // Registered on the same list, so a completion from the looping sound would
                    // break the count at the end.
                    Com.On(hold, "OnPlaybackCompleted", a => completed.Add(a[0]));
                    Com.Call(hold, "Play");
                    Wait.Until(() => Playbacks.Count() == 1);
                    Com.Call(hold, "Stop");
                    // The wait below expects both Stop and Pause to be counted as stops in the
                    // engine's playback entry.
                    Com.Call(hold, "Pause");
                    JObject playback = null;
                    // The ?. covers a null from Engine while the JSON is being rewritten.
                    Wait.Until(() => (playback = (JObject)Engine(sfb)?["playbacks"].SingleOrDefault()) != null && (int?)playback["Stops"] == 2);
                    // The looping sound plays with Loop set on the default speaker device.
                    Assert.Equal(new object[] { true, "spk-1" }, new object[] { (bool)playback["Loop"], (string)playback["Devices"].Single() });
                    // Still one source: the hold sound reused the ringing sound's stream of the
                    // same file.
                    Assert.Single(Sources);

                    // Played again after the pause, the sound gets a new playback that replaces
                    // the paused one.
                    MediaPlayback paused = Playbacks.Single();
                    Com.Call(hold, "Play");
                    Wait.Until(() => Playbacks.Count() == 1 && Playbacks.Single() != paused);
                    Com.Call(hold, "Shutdown");
                    Wait.Until(() => Playbacks.Count() == 0);
                    // Shutting down the looping sound raised no completion event, so only the
                    // ringing sound's remains.
                    Assert.Single(completed);
                }
                finally
                {
                    platform.Shutdown();
                    File.Delete(sfb.DevicesFile + ".playback.json");
                    File.Delete(wav);
                }
            }
        }

        /// <summary>
        /// The ringing call's ringback goes on while remote audio comes; once the call is answered
        /// or failed, remote audio stops it.
        /// </summary>
        [Theory]
        [InlineData("DVMCOAS_Established")]
        [InlineData("DVMCOAS_Failed")]
        public void RingbackStopsWhenRemoteAudioArrivesAfterTheCallIsAnsweredOrFailed(string state)
        {
            string wav = Wave(1000);
            using (SfbCall c = new SfbCall())
            {
                try
                {
                    c.SetParameters("EMT_AUDIO MC_BIDIRECTIONAL");
                    c.StartNegotiation();
                    Com.On(c.Channel("EMT_AUDIO"), "ContributingSourcesChanged", a => { });
                    // The answer must be accepted before the ringback helper exists.
                    Assert.True(c.ProcessAnswer(true, "bob-1", SfbCall.Sdp("m=audio 40000 RTP/AVP 0")));
                    // The helper appears asynchronously after the answer, so it is awaited before
                    // it is read.
                    Wait.Until(() => c.Platform.blockingRingbackHelper != null);
                    RingbackHelper helper = c.Platform.blockingRingbackHelper;
                    object ringback = Sound(c.Platform, "MM_EX_RINGBACK_SOUND", wav, true);
                    // Reflection reads the helper's private MediaSoundPlayback field to show the
                    // created ringback sound is the one the helper controls.
                    Assert.Same(ringback, typeof(RingbackHelper).GetField("MediaSoundPlayback", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(helper));
                    Com.Call(ringback, "Play");
                    Wait.Until(() => Playbacks.Count() == 1);

                    // Event payload naming this call with one contributing source, as the engine
                    // would send it.
                    string remoteAudio = "{\"call_CallID\":\"" + c.Id + "\",\"csrcList\":\"ssrc:1234\",\"timeStamp\":\"60\"}";
                    // Remote audio before the state change leaves the ringback playing, which
                    // RingbackDisabled being false confirms below.
                    c.Sfb.Engine.Notify("IMediaCallEvents_OnAudioContributingSourcesChanged", remoteAudio);
                    c.EngineState(state);
                    Wait.Until(() => c.EngineCall.OfferAnswerState.ToString() == state);
                    Assert.False(helper.RingbackDisabled);
                    // The same remote audio after the call is answered or failed removes the
                    // playback and disables the ringback.
                    c.Sfb.Engine.Notify("IMediaCallEvents_OnAudioContributingSourcesChanged", remoteAudio);
                    Wait.Until(() => Playbacks.Count() == 0);
                    Assert.True(helper.RingbackDisabled);
                }
                finally
                {
                    File.Delete(c.Sfb.DevicesFile + ".playback.json");
                    File.Delete(wav);
                }
            }
        }

        [Fact]
        public void AFileAttachedAsMicrophoneIsTheCallsAudioSource()
        {
            // 500 ms is 8000 bytes; 8000 / 960 = 8.33, so the source has 9 frames.
            string wav = Wave(500);
            using (SfbCall c = new SfbCall())
            {
                try
                {
                    c.Establish();
                    // A player device reading the WAV file as audio, attached to the call's audio
                    // channel in place of the microphone.
                    object player = Com.Out(c.Platform, "CreateMediaPlayerDevice", wav, Com.E("MM_EX_MT_AUDIO"));
                    Com.Call(c.Channel("EMT_AUDIO"), "AttachDevice", Com.E("MM_EX_AP_MIC"), player);
                    MediaCall call = c.EngineCall;
                    // ?. because the call has no audio source until the attach has been processed.
                    Wait.Until(() => call.AudioMediaSource?.FileName == wav && call.AudioMediaSource.Complete);
                    Assert.Equal(9, (int)Engine(c.Sfb)["sources"].Single()["Frames"]);
                }
                finally
                {
                    File.Delete(c.Sfb.DevicesFile + ".playback.json");
                    File.Delete(wav);
                }
            }
        }

        /// <summary>
        /// Without a relay candidate in the test call's offer (no edge server reached), the client
        /// goes to the local fallback engine.
        /// </summary>
        [Fact]
        public void EdgeCheckBlocksCallsAndFallsBackWithoutARelayCandidate()
        {
            // Both engines share one devices file, and Library.EngineAddress points the library at
            // both ports for the length of the using block.
            using (SfbEngine sfb = new SfbEngine())
            using (StandInEngine local = new StandInEngine(devicesFile: sfb.DevicesFile))
            using (Library.EngineAddress(sfb.Engine.Port, local.Port))
            {
                MediaPlatformExImpl platform = sfb.Start();
                List<bool> blocked = new List<bool>();
                // Records BlockCalls each time a call is created, to show calls are blocked while
                // the edge check runs.
                MediaCalls.OnCallCreatedHandler created = call => blocked.Add(platform.client.BlockCalls);
                MediaEngineLibrary.Instance.Endpoint.MediaCalls.OnCallCreated += created;
                try
                {
                    // The client starts in remote mode, the state the edge check leaves when it
                    // falls back.
                    Assert.True(platform.client.RemoteMode);
                    // An empty ICE server collection means the check call's offer can carry no
                    // relay candidate.
                    Com.Call(platform, "SetProperty", Com.E("MM_EX_PLATFORM_PROPERTY_ICESERVERS"), new MediaCollectionExImpl());
                    Wait.Until(() => platform.client.Status == ClientStatus.Connected && !platform.client.RemoteMode && !platform.client.BlockCalls);
                    // Exactly one call, the check's own, was created, and it was created while
                    // calls were blocked.
                    Assert.Equal(new[] { true }, blocked);
                    Tray.WaitFor("Icon_Fallback");
                }
                finally
                {
                    // The endpoint is shared through MediaEngineLibrary.Instance, so the handler
                    // is removed before other code runs against it.
                    MediaEngineLibrary.Instance.Endpoint.MediaCalls.OnCallCreated -= created;
                    platform.Shutdown();
                }
            }
        }
    }

    /// <summary>
    /// The rules the sounds and the edge check rest on.
    /// </summary>
    public class SfbPlaybackRulesTests
    {
        /// <summary>
        /// A source is known by content and path: the same bytes elsewhere, or other bytes at the
        /// same path, are streamed again.
        /// </summary>
        [Fact]
        public void SourcesAreReusedOnlyForTheSameContentAtTheSamePath()
        {
            // Both files have the same length and pitch, so their bytes are identical and only
            // their paths differ.
            string wav = SfbPlaybackTests.Wave(100), copy = SfbPlaybackTests.Wave(100);
            using (SfbEngine sfb = new SfbEngine())
            {
                MediaPlatformExImpl platform = sfb.Start();
                try
                {
                    Func<int> sources = () => MediaEngineLibrary.Instance.Endpoint.MediaSourceManager.AsReadOnlyMap().Count;
                    Action<string> play = file => Com.Call(Com.Out(platform, "CreateSoundPlayback", Com.E("MM_EX_DTMF1_SOUND"), file, false), "Play");
                    play(wav);
                    Wait.Until(() => sources() == 1);
                    play(wav);
                    // A second play of the same file adds a playback but must not add a source.
                    Wait.Until(() => MediaEngineLibrary.Instance.Endpoint.MediaPlaybackManager.AsReadOnlyMap().Count == 2);
                    Assert.Equal(1, sources());
                    // Same bytes at another path streams a new source.
                    play(copy);
                    Wait.Until(() => sources() == 2);
                    // Rewrites the first file at 880 Hz: same path with other bytes, so a third
                    // source.
                    SfbPlaybackTests.Wave(100, 880, wav);
                    play(wav);
                    Wait.Until(() => sources() == 3);
                }
                finally
                {
                    platform.Shutdown();
                    File.Delete(sfb.DevicesFile + ".playback.json");
                    File.Delete(wav);
                    File.Delete(copy);
                }
            }
        }

        /// <summary>
        /// A sound whose file is missing streams nothing and is done at once; a sound played after
        /// it still works.
        /// </summary>
        [Fact]
        public void ASoundWithoutItsFileCreatesNoSourceOrPlayback()
        {
            // This path is never written, so the file does not exist.
            string wav = SfbPlaybackTests.Wave(100), missing = Path.Combine(Path.GetTempPath(), "missing-" + Guid.NewGuid().ToString("N") + ".wav");
            using (SfbEngine sfb = new SfbEngine())
            {
                MediaPlatformExImpl platform = sfb.Start();
                try
                {
                    object lost = Com.Out(platform, "CreateSoundPlayback", Com.E("MM_EX_DTMF1_SOUND"), missing, false);
                    Com.Call(lost, "Play");
                    // A second sound with an existing file shows that playback still works after
                    // the missing one.
                    Com.Call(Com.Out(platform, "CreateSoundPlayback", Com.E("MM_EX_DTMF2_SOUND"), wav, false), "Play");
                    Wait.Until(() => SfbPlaybackTests.Sources.Any(s => s.FileName == wav && s.Complete));
                    // Only the existing file produced a source, and only one playback exists.
                    Assert.Equal(new[] { wav }, SfbPlaybackTests.Sources.Select(s => s.FileName));
                    Assert.Single(SfbPlaybackTests.Playbacks);
                    // Reads the private static activeInstances collection; the failed sound must
                    // not remain in it.
                    var active = (System.Collections.IEnumerable)lost.GetType().GetField("activeInstances", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    Assert.DoesNotContain(lost, active.Cast<object>());
                }
                finally
                {
                    platform.Shutdown();
                    File.Delete(sfb.DevicesFile + ".playback.json");
                    File.Delete(wav);
                }
            }
        }

        /// <summary>
        /// Incoming-call sounds ring on the ringing device; the others, the ringback among them,
        /// play on the audio output in use.
        /// </summary>
        [Fact]
        public void RingingSoundsPlayOnTheRingingDeviceOthersOnTheAudioOutput()
        {
            using (SfbEngine sfb = new SfbEngine())
            {
                MediaPlatformExImpl platform = sfb.Start();
                // Creates a sound with file name x.wav and reads its private devices list,
                // returning the UniqueId of its single device.
                Func<string, string> device = sound => ((List<Device>)typeof(MediaPlatformExImpl).Assembly.GetType("SFBConnector.MediaSoundPlaybackExImpl")
                    .GetField("devices", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Com.Out(platform, "CreateSoundPlayback", Com.E(sound), "x.wav", false))).Single().UniqueId;
                try
                {
                    // The ringing and team-ringing sounds use the ringing device ring-1; the
                    // ringback and the IM sound use speaker spk-1.
                    Assert.Equal(new[] { "ring-1", "ring-1", "spk-1", "spk-1" },
                        new[] { "MM_EX_RINGING_SOUND", "MM_EX_TEAM_RINGING_SOUND", "MM_EX_RINGBACK_SOUND", "MM_EX_IM_RECEIVED_SOUND" }.Select(device));
                    // Making Speakers the default audio sink moves sounds created afterwards to
                    // spk-2.
                    Com.Call(platform, "SetDefaultDevice", Com.E("MM_EX_EMT_AUDIO"), Com.E("MM_EX_AP_SINK"), SfbEngine.Device(platform, "Speakers"));
                    Wait.Until(() => device("MM_EX_BUSY_SOUND") == "spk-2");
                }
                finally
                {
                    platform.Shutdown();
                }
            }
        }

        [Fact]
        public void OnlyACandidateLineOfTypeRelayIsARelayCandidate()
        {
            // A host candidate alone is not a relay; neither is a non-candidate attribute
            // containing "typ relay". Only an a=candidate line of type relay counts.
            string host = "v=0\r\nm=audio 50000 RTP/AVP 0\r\na=candidate:1 1 UDP 2130706431 127.0.0.1 50000 typ host\r\n";
            Assert.False(EdgeFallbackSession.IsRelayCandidate(host));
            Assert.False(EdgeFallbackSession.IsRelayCandidate(host + "a=x-note typ relay\r\n"));
            Assert.True(EdgeFallbackSession.IsRelayCandidate(host + "a=candidate:2 1 UDP 16777215 10.0.0.9 3478 typ relay raddr 127.0.0.1 rport 50000\r\n"));
        }
    }
}
