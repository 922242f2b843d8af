// Part of the Media Engine stand-in (see Program.cs): what is streamed into media sources (created
// in ModelRequests.cs), the devices playbacks play on, and a source as a media call's microphone.
// A source keeps its codec and frame duration and counts the frames and bytes streamed into it (a
// frame whose base64 payload is not its length gets a FAULT); a playback keeps its devices (audio
// outputs and ringing devices the engine lists) and how often it was stopped. Having no speakers,
// the stand-in writes this connection's sources and playbacks to "<devices file>.playback.json"
// after every change, where users and tests can read it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace MediaEngineStandIn
{
    static class PlaybackRequests
    {
        static JObject Find(Session session, string kind, string key)
        {
            object table;
            JObject item = null;
            if (!session.State.TryGetValue(kind, out table) || !((Dictionary<string, JObject>)table).TryGetValue(key ?? "", out item))
                throw new FaultException("No " + kind + " " + key);
            return item;
        }

        static JObject Source(Session session, JObject request, string prefix)
        {
            return Find(session, "source", request[prefix + "ID"] + "|" + request[prefix + "FileName"]);
        }

        static object Changed(Session session)
        {
            if (Program.DevicesFile == null)
                return null;
            JObject state = new JObject();
            foreach (string kind in new[] { "source", "playback" })
            {
                object table;
                state[kind + "s"] = new JArray(session.State.TryGetValue(kind, out table) ? ((Dictionary<string, JObject>)table).Values : Enumerable.Empty<JObject>());
            }
            lock (typeof(PlaybackRequests))
                File.WriteAllText(Program.DevicesFile + ".playback.json", state.ToString());
            return null;
        }

        [Request("IMediaSource_StreamingMetadata")]
        static object StreamingMetadata(Session session, JObject request)
        {
            JObject source = Source(session, request, "");
            source["Codec"] = request["codec"];
            source["FrameDuration"] = request["frameDuration"];
            return Changed(session);
        }

        [Request("IMediaSource_StreamingFrame")]
        static object StreamingFrame(Session session, JObject request)
        {
            JObject source = Source(session, request, "");
            int length = (int?)request["length"] ?? -1;
            byte[] payload;
            try
            {
                payload = Convert.FromBase64String((string)request["payload"] ?? "");
            }
            catch (FormatException)
            {
                payload = null;
            }
            if (payload == null || payload.Length != length)
                throw new FaultException("Frame of " + length + " bytes has a payload of another size");
            source["Frames"] = ((int?)source["Frames"] ?? 0) + 1;
            source["Bytes"] = ((int?)source["Bytes"] ?? 0) + length;
            return Changed(session);
        }

        /// <summary>
        /// Plays on an audio output or a ringing device the engine lists (DVDeviceType 3 or 4).
        /// </summary>
        [Request("IMediaPlayback_AddPlaybackDevice")]
        static object AddPlaybackDevice(Session session, JObject request)
        {
            JObject playback = Find(session, "playback", (string)request["ID"]);
            int type = (int?)request["device_Type"] ?? 0;
            string list = type == 3 ? "availableAudioOutputDevices" : type == 4 ? "availableAudioRingingDevices" : null;
            if (list == null || !((Program.ReadDevices()[list] as JArray) ?? new JArray()).Any(d => (string)d["UniqueId"] == (string)request["device_UniqueId"]))
                throw new FaultException("No playback device " + request["device_Type"] + " " + request["device_UniqueId"]);
            if (playback["Devices"] == null)
                playback["Devices"] = new JArray();
            ((JArray)playback["Devices"]).Add(request["device_UniqueId"]);
            return Changed(session);
        }

        [Request("IMediaPlayback_Stop")]
        static object Stop(Session session, JObject request)
        {
            JObject playback = Find(session, "playback", (string)request["ID"]);
            playback["Stops"] = ((int?)playback["Stops"] ?? 0) + 1;
            return Changed(session);
        }

        /// <summary>
        /// The call sends the source instead of its microphone (none: the microphone again) and
        /// reports its devices and source.
        /// </summary>
        [Request("IMediaCall_SetAudioMediaSource")]
        static object SetAudioMediaSource(Session session, JObject request)
        {
            JObject call = Find(session, "mediacall", (string)request["CallID"]);
            JObject source = request["audioSource_ID"] == null ? null : Source(session, request, "audioSource_");
            call["audioMediaSource_ID"] = source?["ID"];
            call["audioMediaSource_FileName"] = source?["FileName"];
            JObject selection = new JObject { ["call_CallID"] = call["CallID"] };
            foreach (string name in new[] { "audioCaptureDevice_Type", "audioCaptureDevice_UniqueId", "audioPlaybackDevice_Type", "audioPlaybackDevice_UniqueId",
                "videoCaptureDevice_Type", "videoCaptureDevice_UniqueId", "audioMediaSource_ID", "audioMediaSource_FileName" })
                selection[name] = call[name];
            session.AfterReply(() => session.Notify("IMediaCallEvents_OnDeviceSelectionChanged", selection));
            return null;
        }
    }
}
