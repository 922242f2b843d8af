// Part of the Media Engine stand-in (see Program.cs): a media call's SDP offer/answer negotiation.
// A media call (created by IMediaCalls_CreateNewCall, see ModelRequests.cs) keeps what the client
// allows it (audio, video, their modes), its port ranges and mutes; these and the endpoint's
// encryption policy make its SDP: plain text, one m= line per allowed media type with a host
// candidate on loopback and a relay candidate for each media relay the client added. Each step is
// reported with IMediaCallEvents_OnCallState after the reply: PrepareOffer goes through
// PreparingOffer to OfferReady (CurrentOffer); PrepareAnswer through Preparing...Answer to
// ...AnswerReady (CurrentAnswer), or to Failed when it can take none of the offered media;
// ProcessAnswer to ProcessingAnswers or ProcessedFinalAnswer; FinishTransaction to Established
// with the negotiated modes, followed by the call's QoE media lines; Hangup to Finished. A request
// out of turn, an answer that does not fit the offer and an unknown call get a FAULT.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace MediaEngineStandIn
{
    static class OfferAnswerRequests
    {
        /// <summary>
        /// One m= line of an SDP text: its media, port, transport, formats and direction.
        /// </summary>
        class Section
        {
            public string Media, Transport, Formats;
            public int Port;
            public bool Send = true, Receive = true;
        }

        static JObject Call(Session session, JObject request)
        {
            object table;
            JObject call = null;
            string id = (string)request["CallID"];
            if (id == null || !session.State.TryGetValue("mediacall", out table) || !((Dictionary<string, JObject>)table).TryGetValue(id, out call))
                throw new FaultException("No mediacall with ID " + id);
            return call;
        }

        static int Policy(Session session)
        {
            object policy;
            return session.State.TryGetValue("MediaEncryptionPolicy", out policy) ? (int)policy : 0;
        }

        static List<Section> Parse(JToken sdp)
        {
            List<Section> sections = new List<Section>();
            foreach (string line in ((string)sdp ?? "").Split('\n').Select(l => l.Trim()))
            {
                string[] fields = line.Split(' ');
                if (line.StartsWith("m=") && fields.Length >= 3)
                    sections.Add(new Section { Media = fields[0].Substring(2), Port = int.TryParse(fields[1], out int port) ? port : 0, Transport = fields[2], Formats = string.Join(" ", fields.Skip(3)) });
                else if (sections.Count > 0 && (line == "a=sendonly" || line == "a=recvonly" || line == "a=inactive"))
                {
                    sections.Last().Send = line == "a=sendonly";
                    sections.Last().Receive = line == "a=recvonly";
                }
            }
            return sections;
        }

        static string Direction(bool send, bool receive)
        {
            return send && receive ? "sendrecv" : send ? "sendonly" : receive ? "recvonly" : "inactive";
        }

        /// <summary>
        /// The call's mode for a media line (DVMediaMode); INVALID when the line is missing or
        /// rejected.
        /// </summary>
        static string Mode(bool present, bool send, bool receive)
        {
            return !present ? "DVMM_INVALID" : send && receive ? "DVMM_SENDRECV" : send ? "DVMM_SENDONLY" : receive ? "DVMM_RECVONLY" : "DVMM_INACTIVE";
        }

        /// <summary>
        /// A media line of this engine: the call's port for the media, candidates, SRTP keys when
        /// encrypted, the formats it sends and the direction.
        /// </summary>
        static string MediaLine(Session session, JObject call, string media, bool srtp, bool send, bool receive)
        {
            int port = (int?)call[media == "audio" ? "AudioPort" : "VideoPort"] ?? (media == "audio" ? 50000 : 50010);
            List<string> lines = new List<string>
            {
                "m=" + media + " " + port + " " + (srtp ? "RTP/SAVP" : "RTP/AVP") + (media == "audio" ? " 0 101" : " 96"),
                "a=candidate:1 1 UDP 2130706431 127.0.0.1 " + port + " typ host"
            };
            object relays;
            if (session.State.TryGetValue("relay", out relays))
                foreach (JObject relay in ((Dictionary<string, JObject>)relays).Values)
                    lines.Add("a=candidate:" + (lines.Count) + " 1 UDP 16777215 " + (((string)relay["IPAddressesStringValue"] ?? "").Split(',').FirstOrDefault(a => a != "") ?? (string)relay["HostName"]) +
                        " " + ((int?)relay["UDPPort"] ?? (int?)relay["TCPPort"] ?? 3478) + " typ relay raddr 127.0.0.1 rport " + port);
            if (srtp)
                lines.Add("a=crypto:1 AES_CM_128_HMAC_SHA1_80 inline:" + Convert.ToBase64String(Guid.NewGuid().ToByteArray().Concat(Guid.NewGuid().ToByteArray()).Take(30).ToArray()));
            lines.AddRange(media == "audio" ? new[] { "a=rtpmap:0 PCMU/8000", "a=rtpmap:101 telephone-event/8000" } : new[] { "a=rtpmap:96 H264/90000" });
            lines.Add("a=" + Direction(send, receive));
            return string.Join("\r\n", lines);
        }

        static string Sdp(JObject call, IEnumerable<string> sections)
        {
            return string.Join("\r\n", new[] { "v=0", "o=- " + Math.Abs(((string)call["CallID"]).GetHashCode()) + " 1 IN IP4 127.0.0.1", "s=-", "c=IN IP4 127.0.0.1", "t=0 0" }.Concat(sections)) + "\r\n";
        }

        /// <summary>
        /// What the call may do with the media: allowed at all, then the allowed mode's send and
        /// receive bits (SENDRECV counts as both; no mode set allows both).
        /// </summary>
        static bool[] Allowed(JObject call, string media)
        {
            string name = media == "audio" ? "Audio" : "Video";
            int mode = (int?)call["Allowed" + name + "Mode"] ?? 4;
            return new[] { (bool?)call["Allow" + name] == true, (mode & 6) != 0, (mode & 5) != 0 };
        }

        /// <summary>
        /// Moves the call through the states and reports each, with the call's offer, answer and
        /// modes, after the reply.
        /// </summary>
        static void State(Session session, JObject call, params string[] states)
        {
            bool hasVideo = Parse(call["LocalSdp"]).Concat(Parse(call["RemoteSdp"])).Any(s => s.Media == "video" && s.Port != 0);
            foreach (string state in states)
            {
                call["OfferAnswerState"] = state;
                JObject notification = new JObject
                {
                    ["call_CallID"] = call["CallID"], ["OfferAnswerState"] = state, ["CurrentOffer"] = call["CurrentOffer"], ["CurrentAnswer"] = call["CurrentAnswer"],
                    ["HasVideo"] = hasVideo, ["AudioMode"] = call["AudioMode"] ?? "DVMM_INVALID", ["VideoMode"] = call["VideoMode"] ?? "DVMM_INVALID", ["LastError"] = call["LastError"] ?? "DVMLE_Success"
                };
                session.AfterReply(() => session.Notify("IMediaCallEvents_OnCallState", notification));
            }
        }

        [Request("INetworking_MediaEncryptionPolicy")]
        static object MediaEncryptionPolicy(Session session, JObject request)
        {
            session.State["MediaEncryptionPolicy"] = (int?)request["MediaEncryptionPolicy"] ?? 0;
            return null;
        }

        [Request("IMediaCall_AllowAudio")]
        static object AllowAudio(Session session, JObject request) { return Keep(session, request, "AllowAudio"); }

        [Request("IMediaCall_AllowVideo")]
        static object AllowVideo(Session session, JObject request) { return Keep(session, request, "AllowVideo"); }

        [Request("IMediaCall_AllowedAudioMode")]
        static object AllowedAudioMode(Session session, JObject request) { return Keep(session, request, "AllowedAudioMode"); }

        [Request("IMediaCall_AllowedVideoMode")]
        static object AllowedVideoMode(Session session, JObject request) { return Keep(session, request, "AllowedVideoMode"); }

        [Request("IMediaCall_MuteAudioCapture")]
        static object MuteAudioCapture(Session session, JObject request) { return Keep(session, request, "MuteAudioCapture"); }

        [Request("IMediaCall_MuteAudioPlayback")]
        static object MuteAudioPlayback(Session session, JObject request) { return Keep(session, request, "MuteAudioPlayback"); }

        [Request("IMediaCall_MuteVideoCapture")]
        static object MuteVideoCapture(Session session, JObject request) { return Keep(session, request, "MuteVideoCapture"); }

        static object Keep(Session session, JObject request, string field)
        {
            Call(session, request)[field] = request[field];
            return null;
        }

        [Request("IMediaCall_SetAudioPortRange")]
        static object SetAudioPortRange(Session session, JObject request) { return PortRange(session, request, "AudioPort"); }

        [Request("IMediaCall_SetVideoPortRange")]
        static object SetVideoPortRange(Session session, JObject request) { return PortRange(session, request, "VideoPort"); }

        static object PortRange(Session session, JObject request, string field)
        {
            Call(session, request)[field] = request["minPort"];
            return null;
        }

        [Request("IMediaCall_SendDTMFTone")]
        static object SendDTMFTone(Session session, JObject request)
        {
            Call(session, request);
            int digit = (int?)request["digit"] ?? -1;
            if (digit < 0 || digit > 15)
                throw new FaultException("No DTMF digit " + request["digit"]);
            return null;
        }

        /// <summary>
        /// The engine decodes the source asked for and reports it.
        /// </summary>
        [Request("IMediaCall_SetVideoSubscriptionMode")]
        static object SetVideoSubscriptionMode(Session session, JObject request)
        {
            JObject subscription = new JObject { ["call_CallID"] = Call(session, request)["CallID"], ["videoChannel"] = request["videoChannel"], ["videoSubscriptionMode"] = request["videoSubscriptionMode"], ["videoSourceId"] = request["videoSourceId"] };
            session.AfterReply(() => session.Notify("IMediaCallEvents_OnVideoSubscriptionChanged", subscription));
            return null;
        }

        [Request("IMediaCall_PrepareOffer")]
        static object PrepareOffer(Session session, JObject request)
        {
            JObject call = Call(session, request);
            bool srtp = (Policy(session) & 1) != 0;
            List<string> sections = new List<string>();
            foreach (string media in new[] { "audio", "video" })
            {
                bool[] allowed = Allowed(call, media);
                if (allowed[0])
                    sections.Add(MediaLine(session, call, media, srtp, allowed[1], allowed[2]));
            }
            call["CurrentOffer"] = call["LocalSdp"] = sections.Count > 0 ? Sdp(call, sections) : null;
            call["RemoteSdp"] = null;
            call["LastError"] = sections.Count > 0 ? "DVMLE_Success" : "DVMLE_Unknown";
            State(session, call, "DVMCOAS_PreparingOffer", sections.Count > 0 ? "DVMCOAS_OfferReady" : "DVMCOAS_Failed");
            return null;
        }

        /// <summary>
        /// Answers each offered line in order: taken (with what both sides allow) when the call
        /// allows the media and the encryption policy allows its transport, rejected (port 0)
        /// otherwise.
        /// </summary>
        [Request("IMediaCall_PrepareAnswer")]
        static object PrepareAnswer(Session session, JObject request)
        {
            JObject call = Call(session, request);
            List<Section> offer = Parse(request["sdpOffer"]);
            if (offer.Count == 0)
                throw new FaultException("The offer has no media line");
            int policy = Policy(session);
            bool final = (bool?)request["final"] ?? true, refusedByPolicy = false, taken = false;
            List<string> sections = new List<string>();
            foreach (Section offered in offer)
            {
                bool srtp = offered.Transport == "RTP/SAVP";
                bool byPolicy = srtp ? (policy & 2) == 0 : (policy & 4) != 0;
                bool[] allowed = offered.Media == "audio" || offered.Media == "video" ? Allowed(call, offered.Media) : new[] { false, false, false };
                refusedByPolicy |= allowed[0] && offered.Port != 0 && byPolicy;
                if (allowed[0] && offered.Port != 0 && !byPolicy)
                {
                    taken = true;
                    sections.Add(MediaLine(session, call, offered.Media, srtp, allowed[1] && offered.Receive, allowed[2] && offered.Send));
                }
                else
                    sections.Add("m=" + offered.Media + " 0 " + offered.Transport + " " + offered.Formats);
            }
            call["CurrentAnswer"] = call["LocalSdp"] = taken ? Sdp(call, sections) : null;
            call["RemoteSdp"] = request["sdpOffer"];
            call["LastError"] = taken ? "DVMLE_Success" : refusedByPolicy ? "DVMLE_EncrypriptionPolicyMismatch" : "DVMLE_Unknown";
            State(session, call, final ? "DVMCOAS_PreparingFinalAnswer" : "DVMCOAS_PreparingProvisionalAnswer",
                !taken ? "DVMCOAS_Failed" : final ? "DVMCOAS_FinalAnswerReady" : "DVMCOAS_ProvisionalAnswerReady");
            return null;
        }

        /// <summary>
        /// An answer to the call's offer has its media lines in the offer's order.
        /// </summary>
        [Request("IMediaCall_ProcessAnswer")]
        static object ProcessAnswer(Session session, JObject request)
        {
            JObject call = Call(session, request);
            string state = (string)call["OfferAnswerState"];
            if (state != "DVMCOAS_OfferReady" && state != "DVMCOAS_ProcessingAnswers")
                throw new FaultException("No offer of call " + call["CallID"] + " awaits an answer");
            List<Section> offer = Parse(call["CurrentOffer"]), answer = Parse(request["sdpAnswer"]);
            if (answer.Count != offer.Count || answer.Where((s, i) => s.Media != offer[i].Media).Any())
                throw new FaultException("The answer does not fit the offer of call " + call["CallID"]);
            call["RemoteSdp"] = request["sdpAnswer"];
            State(session, call, (bool?)request["final"] == true ? "DVMCOAS_ProcessedFinalAnswer" : "DVMCOAS_ProcessingAnswers");
            return null;
        }

        /// <summary>
        /// Each media line is sent where this side sends and the other receives, and received the
        /// other way round; the QoE media lines of the call follow.
        /// </summary>
        [Request("IMediaCall_FinishTransaction")]
        static object FinishTransaction(Session session, JObject request)
        {
            JObject call = Call(session, request);
            string state = (string)call["OfferAnswerState"];
            if (state != "DVMCOAS_ProcessedFinalAnswer" && state != "DVMCOAS_FinalAnswerReady")
                throw new FaultException("Call " + call["CallID"] + " has no final answer to finish with");
            List<Section> local = Parse(call["LocalSdp"]), remote = Parse(call["RemoteSdp"]);
            JObject info = new JObject { ["call_CallID"] = call["CallID"] };
            foreach (string media in new[] { "audio", "video" })
            {
                int i = local.FindIndex(s => s.Media == media);
                bool present = i >= 0 && i < remote.Count && local[i].Port != 0 && remote[i].Port != 0;
                string mode = Mode(present, present && local[i].Send && remote[i].Receive, present && local[i].Receive && remote[i].Send);
                string name = media == "audio" ? "Audio" : "Video";
                call[name + "Mode"] = mode;
                info["QoeXml" + name + "MediaLine"] = present ? "<MediaLine xmlns=\"ms-rtcp-metrics.v2\" Label=\"main-" + media + "\" Mode=\"" + mode + "\"/>" : null;
            }
            State(session, call, "DVMCOAS_Established");
            session.AfterReply(() => session.Notify("IMediaCallEvents_OnUpdatedInfo", info));
            return null;
        }

        [Request("IMediaCall_Hangup")]
        static object Hangup(Session session, JObject request)
        {
            State(session, Call(session, request), "DVMCOAS_Finished");
            return null;
        }
    }
}
