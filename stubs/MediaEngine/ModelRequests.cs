// Part of the Media Engine stand-in (see Program.cs): the object model's requests. Objects the
// engine creates (calls, SIP calls, media calls, conferences, CSTA sessions, media sources,
// playbacks, conference services, media relays) are announced with their created notification
// before the reply that carries the new ID; requests naming an unknown object get a FAULT; state
// changes that follow a request (call states, device selection, volumes, registration, ...) are
// notified after its reply. Enum values arrive as numbers and are sent back as names.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace MediaEngineStandIn
{
    static class ModelRequests
    {
        /// <summary>
        /// The objects of one kind this connection's engine holds, by ID.
        /// </summary>
        static Dictionary<string, JObject> Table(Session session, string kind)
        {
            object table;
            if (!session.State.TryGetValue(kind, out table))
                session.State[kind] = table = new Dictionary<string, JObject>();
            return (Dictionary<string, JObject>)table;
        }

        static JObject Find(Session session, string kind, JToken id)
        {
            JObject item;
            if (id == null || id.Type != JTokenType.String || !Table(session, kind).TryGetValue((string)id, out item))
                throw new FaultException("No " + kind + " with ID " + id);
            return item;
        }

        static JObject Created(Session session, string kind, string key, JObject item, string notify, string field)
        {
            Table(session, kind)[(string)item[key]] = item;
            session.Notify(notify, new JObject { [field] = item });
            return new JObject { [key] = item[key] };
        }

        static void Removed(Session session, string kind, string id, string notify, string field)
        {
            if (Table(session, kind).Remove(id))
                session.AfterReply(() => session.Notify(notify, new JObject { [field] = id }));
        }

        #region calls

        [Request("ICalls_CreateNewCall")]
        static object CreateNewCall(Session session, JObject request)
        {
            return NewCall(session, session.NewId("call"), request["RemoteURL"], request["remoteDisplayName"]);
        }

        [Request("ICalls_CreateNewCallEx")]
        static object CreateNewCallEx(Session session, JObject request)
        {
            return NewCall(session, (string)request["CallID"] ?? session.NewId("call"), request["RemoteURL"], request["remoteDisplayName"]);
        }

        /// <summary>
        /// An outgoing call; it is entered in the call log as it is created.
        /// </summary>
        static object NewCall(Session session, string id, JToken remoteURL, JToken remoteDisplayName)
        {
            Table(session, "log")[id] = new JObject { ["CallID"] = id, ["Type"] = "DVCT_Outbound", ["RemoteURL"] = remoteURL, ["RemoteDisplayName"] = remoteDisplayName, ["StartTime"] = DateTime.UtcNow };
            return Created(session, "call", "CallID", new JObject { ["CallID"] = id, ["State"] = "DVCS_IDLE", ["Mode"] = "DVCM_IDLE" }, "ICallsEvents_OnCallCreated", "call");
        }

        /// <summary>
        /// Moves the call to the given states and reports them, after the reply, in order; with no
        /// states it only checks that the request names a known call.
        /// </summary>
        static object CallState(Session session, JObject request, string msgId, params string[] stateAndModes)
        {
            JObject call = Find(session, msgId.StartsWith("ISIP") ? "sipcall" : "call", request["CallID"]);
            for (int i = 0; i < stateAndModes.Length; i += 2)
            {
                call["State"] = stateAndModes[i];
                call["Mode"] = stateAndModes[i + 1];
                JObject state = new JObject { ["call_CallID"] = call["CallID"], ["nState"] = call["State"], ["nMode"] = call["Mode"], ["TransferTargetURL"] = request["targetURL"] };
                session.AfterReply(() => session.Notify(msgId, state));
            }
            return null;
        }

        [Request("ICall_Invite")]
        static object Invite(Session session, JObject request)
        {
            // The stand-in's far end answers at once.
            return CallState(session, request, "ICallEvents_OnCallState", "DVCS_CALL_INVITING", "DVCM_IDLE", "DVCS_ESTABLISHED", "DVCM_ACTIVE");
        }

        [Request("ICall_Answer")]
        static object Answer(Session session, JObject request) { return CallState(session, request, "ICallEvents_OnCallState", "DVCS_ESTABLISHED", "DVCM_ACTIVE"); }

        [Request("ICall_Hold")]
        static object Hold(Session session, JObject request) { return CallState(session, request, "ICallEvents_OnCallState", "DVCS_ESTABLISHED", "DVCM_LOCAL_HOLD"); }

        [Request("ICall_Resume")]
        static object Resume(Session session, JObject request) { return CallState(session, request, "ICallEvents_OnCallState", "DVCS_ESTABLISHED", "DVCM_ACTIVE"); }

        [Request("ICall_Transfer")]
        static object Transfer(Session session, JObject request) { return CallState(session, request, "ICallEvents_OnCallState", "DVCS_TRANSFER_IN_PROGRESS", "DVCM_LOCAL_HOLD"); }

        /// <summary>
        /// This side's call is held while the call to the target is placed.
        /// </summary>
        [Request("ICall_DualTransfer")]
        static object DualTransfer(Session session, JObject request)
        {
            CallState(session, request, "ICallEvents_OnCallState", "DVCS_ESTABLISHED", "DVCM_LOCAL_HOLD");
            return TransferredCall(session, "call", request["targetURL"], request["targetDisplayName"]);
        }

        [Request("ICall_AcceptTransfer")]
        static object AcceptTransfer(Session session, JObject request) { return AcceptOfferedTransfer(session, request, "call"); }

        [Request("ISIPCall_AcceptTransfer")]
        static object SIPAcceptTransfer(Session session, JObject request) { return AcceptOfferedTransfer(session, request, "sipcall"); }

        /// <summary>
        /// A transfer offer that the engine sent (typed on the console: notify
        /// ICallEvents_OnTransferOffered or ISIPCallEvents_OnTransferOffered) is kept on its call
        /// until it is accepted.
        /// </summary>
        public static void TransferOffered(Session session, string msgId, JObject offer)
        {
            JObject call;
            if (Table(session, msgId.StartsWith("ISIP") ? "sipcall" : "call").TryGetValue((string)offer["call_CallID"] ?? "", out call))
                call["TransferOffer"] = offer.DeepClone();
        }

        static object AcceptOfferedTransfer(Session session, JObject request, string kind)
        {
            JObject call = Find(session, kind, request["CallID"]);
            JObject offer = call["TransferOffer"] as JObject;
            if (offer == null)
                throw new FaultException("No transfer offered on " + kind + " " + call["CallID"]);
            call.Remove("TransferOffer");
            return TransferredCall(session, kind, offer["targetURL"], offer["targetDisplayName"]);
        }

        /// <summary>
        /// The call a transfer leads to: created and notified as a new call, then invited and
        /// answered at once by the stand-in's far end.
        /// </summary>
        static object TransferredCall(Session session, string kind, JToken targetURL, JToken targetDisplayName)
        {
            JObject reply = (JObject)(kind == "sipcall" ? CreateNewSIPCall(session, null) : NewCall(session, session.NewId("call"), targetURL, targetDisplayName));
            CallState(session, reply, kind == "sipcall" ? "ISIPCallEvents_OnCallState" : "ICallEvents_OnCallState", "DVCS_CALL_INVITING", "DVCM_IDLE", "DVCS_ESTABLISHED", "DVCM_ACTIVE");
            return reply;
        }

        [Request("ICall_Hangup")]
        static object Hangup(Session session, JObject request) { return CallState(session, request, "ICallEvents_OnCallState", "DVCS_FINISHED", "DVCM_IDLE"); }

        [Request("ICall_Refuse")]
        static object Refuse(Session session, JObject request) { return CallState(session, request, "ICallEvents_OnCallState", "DVCS_FINISHED", "DVCM_IDLE"); }

        [Request("ICall_SendDTMFTone")]
        static object SendDTMFTone(Session session, JObject request) { return CallState(session, request, "ICallEvents_OnCallState"); }

        [Request("ICall_Remove")]
        static object RemoveCall(Session session, JObject request)
        {
            Removed(session, "call", (string)Find(session, "call", request["CallID"])["CallID"], "ICallsEvents_OnCallRemoved", "call_CallID");
            return null;
        }

        [Request("ICalls_RemoveTerminatedCalls")]
        static object RemoveTerminatedCalls(Session session, JObject request)
        {
            foreach (JObject call in Table(session, "call").Values.Where(c => (string)c["State"] == "DVCS_FINISHED").ToList())
                Removed(session, "call", (string)call["CallID"], "ICallsEvents_OnCallRemoved", "call_CallID");
            return null;
        }

        [Request("ISIPCalls_CreateNewCall")]
        static object CreateNewSIPCall(Session session, JObject request)
        {
            return Created(session, "sipcall", "CallID", new JObject { ["CallID"] = session.NewId("sipcall"), ["State"] = "DVCS_IDLE", ["Mode"] = "DVCM_IDLE" }, "ISIPCallsEvents_OnCallCreated", "call");
        }

        [Request("ISIPCall_Invite")]
        static object SIPInvite(Session session, JObject request) { return CallState(session, request, "ISIPCallEvents_OnCallState", "DVCS_CALL_INVITING", "DVCM_IDLE", "DVCS_ESTABLISHED", "DVCM_ACTIVE"); }

        [Request("ISIPCall_Hangup")]
        static object SIPHangup(Session session, JObject request) { return CallState(session, request, "ISIPCallEvents_OnCallState", "DVCS_FINISHED", "DVCM_IDLE"); }

        [Request("ISIPCall_Remove")]
        static object RemoveSIPCall(Session session, JObject request)
        {
            Removed(session, "sipcall", (string)Find(session, "sipcall", request["CallID"])["CallID"], "ISIPCallsEvents_OnCallRemoved", "call_CallID");
            return null;
        }

        [Request("ICallLog_Query")]
        static object QueryCallLog(Session session, JObject request)
        {
            int filter = (int?)request["filter"] ?? 0;
            IEnumerable<JObject> entries = Table(session, "log").Values.Where(e => filter == 0 || (filter & 4) != 0);
            entries = (int?)request["sortOrder"] == 1 ? entries.Reverse() : entries;
            object maxEntries;
            if (session.State.TryGetValue("log.maxEntries", out maxEntries))
                entries = entries.Take((int)maxEntries);
            return new JObject { ["Query"] = new JArray(entries) };
        }

        [Request("ICallLog_Set")]
        static object SetCallLog(Session session, JObject request)
        {
            if (request["maxEntries"] != null && request["maxEntries"].Type == JTokenType.Integer)
                session.State["log.maxEntries"] = (int)request["maxEntries"];
            return null;
        }

        [Request("ICallLog_Purge")]
        static object PurgeCallLog(Session session, JObject request)
        {
            Table(session, "log").Clear();
            return null;
        }

        #endregion

        #region FECC and presentations: each names its call

        [Request("IFECCManager_IsPanSupported")]
        static object IsPanSupported(Session session, JObject request) { return WhileEstablished(session, request, "IsPanSupported"); }

        [Request("IFECCManager_IsTiltSupported")]
        static object IsTiltSupported(Session session, JObject request) { return WhileEstablished(session, request, "IsTiltSupported"); }

        [Request("IFECCManager_IsZoomSupported")]
        static object IsZoomSupported(Session session, JObject request) { return WhileEstablished(session, request, "IsZoomSupported"); }

        [Request("IFECCManager_IsFocusSupported")]
        static object IsFocusSupported(Session session, JObject request) { return WhileEstablished(session, request, "IsFocusSupported"); }

        [Request("IFECCManager_IsMotionVideoSupported")]
        static object IsMotionVideoSupported(Session session, JObject request) { return WhileEstablished(session, request, "IsMotionVideoSupported"); }

        [Request("IFECCManager_IsNormalResolutionSISupported")]
        static object IsNormalResolutionSISupported(Session session, JObject request) { return WhileEstablished(session, request, "IsNormalResolutionSISupported"); }

        [Request("IFECCManager_IsDoubleResolutionSISupported")]
        static object IsDoubleResolutionSISupported(Session session, JObject request) { return WhileEstablished(session, request, "IsDoubleResolutionSISupported"); }

        [Request("IOutgoingPresentation_CanBeShared")]
        static object CanBeShared(Session session, JObject request) { return WhileEstablished(session, request, "CanBeShared"); }

        /// <summary>
        /// A camera can be steered, and a window shared, once the call is up.
        /// </summary>
        static object WhileEstablished(Session session, JObject request, string name)
        {
            return new JObject { [name] = (string)Find(session, "call", request["CallID"])["State"] == "DVCS_ESTABLISHED" };
        }

        [Request("IFECCManager_GetVideoSourceIDs")]
        static object GetVideoSourceIDs(Session session, JObject request)
        {
            return new JObject { ["GetVideoSourceIDs"] = new JArray(Enumerable.Range(1, VideoSources(session, request).Count)) };
        }

        [Request("IFECCManager_VideoSourceName")]
        static object VideoSourceName(Session session, JObject request)
        {
            JArray cameras = VideoSources(session, request);
            int id = (int?)request["VideoSourceID"] ?? 0;
            if (id < 1 || id > cameras.Count)
                throw new FaultException("No video source with ID " + request["VideoSourceID"]);
            return new JObject { ["VideoSourceName"] = cameras[id - 1]["Name"] };
        }

        /// <summary>
        /// The far end's video sources on the request's call are the cameras of the devices file,
        /// numbered from 1.
        /// </summary>
        static JArray VideoSources(Session session, JObject request)
        {
            Find(session, "call", request["CallID"]);
            return (JArray)Program.ReadDevices()["availableVideoInputDevices"];
        }

        [Request("IFECCManager_SendCommandPTZF")]
        static object SendCommandPTZF(Session session, JObject request) { return CallState(session, request, "ICallEvents_OnCallState"); }

        [Request("IOutgoingPresentation_StartMonitorPresentation")]
        static object StartMonitorPresentation(Session session, JObject request) { return Presentation(session, request, "ICallEvents_OnOutgoingPresentationState", "DVPS_ACTIVE"); }

        [Request("IOutgoingPresentation_StopPresentation")]
        static object StopOutgoingPresentation(Session session, JObject request) { return Presentation(session, request, "ICallEvents_OnOutgoingPresentationState", "DVPS_INACTIVE"); }

        [Request("IIncomingPresentation_StopPresentation")]
        static object StopIncomingPresentation(Session session, JObject request) { return Presentation(session, request, "ICallEvents_OnIncomingPresentationState", "DVPS_INACTIVE"); }

        static object Presentation(Session session, JObject request, string msgId, string state)
        {
            JToken id = Find(session, "call", request["CallID"])["CallID"];
            session.AfterReply(() => session.Notify(msgId, new JObject { ["call_CallID"] = id, ["presentationState"] = state }));
            return null;
        }

        #endregion

        #region media calls

        /// <summary>
        /// A new media call allows audio until the client says otherwise.
        /// </summary>
        [Request("IMediaCalls_CreateNewCall")]
        static object CreateNewMediaCall(Session session, JObject request)
        {
            string id = (string)request["callID"] ?? session.NewId("mediacall");
            return Created(session, "mediacall", "CallID", new JObject { ["CallID"] = id, ["OfferAnswerState"] = "DVMCOAS_Idle", ["AllowAudio"] = true }, "IMediaCallsEvents_OnCallCreated", "call");
        }

        [Request("IMediaCall_Remove")]
        static object RemoveMediaCall(Session session, JObject request)
        {
            Removed(session, "mediacall", (string)Find(session, "mediacall", request["CallID"])["CallID"], "IMediaCallsEvents_OnCallRemoved", "call_CallID");
            return null;
        }

        [Request("IMediaCall_VideoWindowHandle")]
        static object MediaCallVideoWindowHandle(Session session, JObject request)
        {
            Find(session, "mediacall", request["CallID"]);
            return null;
        }

        [Request("IMediaCall_PreviewWindowHandle")]
        static object MediaCallPreviewWindowHandle(Session session, JObject request)
        {
            Find(session, "mediacall", request["CallID"]);
            return null;
        }

        [Request("ICall_VideoWindowHandle")]
        static object CallVideoWindowHandle(Session session, JObject request) { return CallState(session, request, "ICallEvents_OnCallState"); }

        [Request("IMediaCall_SetPreferredAudioCaptureDevice")]
        static object SetPreferredAudioCaptureDevice(Session session, JObject request) { return MediaCallDevice(session, request, "audioCaptureDevice", "availableAudioInputDevices"); }

        [Request("IMediaCall_SetPreferredAudioPlaybackDevice")]
        static object SetPreferredAudioPlaybackDevice(Session session, JObject request) { return MediaCallDevice(session, request, "audioPlaybackDevice", "availableAudioOutputDevices"); }

        [Request("IMediaCall_SetPreferredVideoCaptureDevice")]
        static object SetPreferredVideoCaptureDevice(Session session, JObject request) { return MediaCallDevice(session, request, "videoCaptureDevice", "availableVideoInputDevices"); }

        /// <summary>
        /// The call uses the device from then on and reports all of its devices.
        /// </summary>
        static object MediaCallDevice(Session session, JObject request, string role, string list)
        {
            JObject call = Find(session, "mediacall", request["CallID"]);
            JObject device = Device(list, request["device_UniqueId"]);
            call[role + "_Type"] = device["Type"];
            call[role + "_UniqueId"] = device["UniqueId"];
            JObject selection = new JObject { ["call_CallID"] = call["CallID"] };
            foreach (string name in new[] { "audioCaptureDevice", "audioPlaybackDevice", "videoCaptureDevice" })
            {
                selection[name + "_Type"] = call[name + "_Type"];
                selection[name + "_UniqueId"] = call[name + "_UniqueId"];
            }
            // The source that IMediaCall_SetAudioMediaSource set (PlaybackRequests.cs), if any.
            selection["audioMediaSource_ID"] = call["audioMediaSource_ID"];
            selection["audioMediaSource_FileName"] = call["audioMediaSource_FileName"];
            session.AfterReply(() => session.Notify("IMediaCallEvents_OnDeviceSelectionChanged", selection));
            return null;
        }

        static JObject Device(string list, JToken uniqueId)
        {
            JObject device = (Program.ReadDevices()[list] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(d => (string)d["UniqueId"] == (string)uniqueId);
            if (device == null)
                throw new FaultException("No device " + uniqueId + " in " + list);
            return device;
        }

        #endregion

        #region devices and media controls

        static readonly string[] roles = { null, "VideoInput", "AudioInput", "AudioOutput", "RingingDevice" };

        [Request("IMediaControls_SetPreferredDevice")]
        static object SetPreferredDevice(Session session, JObject request)
        {
            JObject device = DeviceOfType(request["type"], request["device_UniqueId"]);
            int type = (int)request["type"];
            session.AfterReply(() => session.Notify("IEndpointEvents_OnDeviceSelectionChanged", new JObject { ["active" + roles[type]] = device }));
            return null;
        }

        /// <summary>
        /// The device of the role (a DVDeviceType) with the unique ID.
        /// </summary>
        internal static JObject DeviceOfType(JToken type, JToken uniqueId)
        {
            int role = (int?)type ?? 0;
            if (role < 1 || role >= roles.Length)
                throw new FaultException("No device role " + type);
            return Device(role == 4 ? "availableAudioRingingDevices" : "available" + roles[role] + "Devices", uniqueId);
        }

        [Request("IMediaControls_AudioInputVolume")]
        static object AudioInputVolume(Session session, JObject request) { return Volume(session, "AudioInputVolume", request, "IEndpointEvents_OnAudioInputVolumeChanged"); }

        [Request("IMediaControls_AudioOutputVolume")]
        static object AudioOutputVolume(Session session, JObject request) { return Volume(session, "AudioOutputVolume", request, "IEndpointEvents_OnAudioOutputVolumeChanged"); }

        [Request("IMediaControls_RingingVolume")]
        static object RingingVolume(Session session, JObject request) { return Volume(session, "RingingVolume", request, "IEndpointEvents_OnRingingVolumeChanged"); }

        static object Volume(Session session, string name, JObject request, string msgId)
        {
            int volume = (int)request[name];
            session.State[name] = volume;
            session.AfterReply(() => session.Notify(msgId, new JObject { ["newVal"] = volume }));
            return null;
        }

        [Request("IMediaControls_GetAudioMainOutputVolume")]
        static object GetAudioMainOutputVolume(Session session, JObject request)
        {
            object volume;
            return new JObject { ["GetAudioMainOutputVolume"] = session.State.TryGetValue("AudioOutputVolume", out volume) ? (int)volume : 0 };
        }

        [Request("IHardwareCaps_GetDevicesInformation")]
        static object GetDevicesInformation(Session session, JObject request)
        {
            IEnumerable<string> names = Program.ReadDevices().Properties().Where(p => p.Name.StartsWith("available") && p.Value is JArray)
                .SelectMany(p => p.Value.OfType<JObject>()).Select(d => (string)d["Name"] ?? (string)d["CompositeDeviceName"]).Distinct();
            return new JObject { ["GetDevicesInformation"] = string.Join("; ", names) };
        }

        [Request("IWindowHandles_Add")]
        static object AddWindowHandle(Session session, JObject request)
        {
            JToken handle = request["WindowHandle"];
            Table(session, "window")[handle.ToString()] = new JObject { ["WindowHandle"] = handle };
            session.AfterReply(() => session.Notify("IWindowHandlesEvents_OnWindowHandleAdded", new JObject { ["WindowHandle"] = handle }));
            return null;
        }

        [Request("IWindowHandles_Remove")]
        static object RemoveWindowHandle(Session session, JObject request)
        {
            JObject window = Find(session, "window", request["WindowHandle"].ToString());
            Table(session, "window").Remove(request["WindowHandle"].ToString());
            session.AfterReply(() => session.Notify("IWindowHandlesEvents_OnWindowHandleRemoved", window));
            return null;
        }

        #endregion

        #region conferences and conference services

        [Request("IConferences_CreateNewConference")]
        static object CreateNewConference(Session session, JObject request)
        {
            string id = session.NewId("conf");
            JObject conference = new JObject { ["ID"] = id, ["URI"] = ((string)request["confSvc_URI"] ?? "sip:conference") + ";id=" + id, ["ConnectionState"] = "DVCCS_InitializationPending" };
            return Created(session, "conference", "ID", conference, "IConferencesEvents_OnConferenceCreated", "conference");
        }

        /// <summary>
        /// Finds the conference by its URI; a URI that none has yet makes a new conference.
        /// </summary>
        [Request("IConferences_Join")]
        static object JoinConference(Session session, JObject request)
        {
            JObject conference = ConferenceByURI(session, request["confUri"]);
            if (conference != null)
                return new JObject { ["ID"] = conference["ID"] };
            conference = new JObject { ["ID"] = session.NewId("conf"), ["URI"] = request["confUri"], ["ConversationID"] = request["conversationId"], ["ConnectionState"] = "DVCCS_InitializationPending" };
            return Created(session, "conference", "ID", conference, "IConferencesEvents_OnConferenceCreated", "conference");
        }

        [Request("IConferences_GetConferenceByURI")]
        static object GetConferenceByURI(Session session, JObject request)
        {
            JObject conference = ConferenceByURI(session, request["uri"]);
            if (conference == null)
                throw new FaultException("No conference with URI " + request["uri"]);
            return new JObject { ["ID"] = conference["ID"] };
        }

        static JObject ConferenceByURI(Session session, JToken uri)
        {
            if (uri == null || uri.Type != JTokenType.String)
                throw new FaultException("No conference URI given");
            return Table(session, "conference").Values.FirstOrDefault(c => (string)c["URI"] == (string)uri);
        }

        [Request("IConference_Accept")]
        static object AcceptConference(Session session, JObject request) { return CreateConferenceCall(session, request); }

        [Request("IConference_Initialize")]
        static object InitializeConference(Session session, JObject request) { return CreateConferenceCall(session, request); }

        /// <summary>
        /// Dials into the conference: a call is created for it, the conference becomes active and
        /// this endpoint joins it as a participant.
        /// </summary>
        [Request("IConference_CreateCall")]
        static object CreateConferenceCall(Session session, JObject request)
        {
            JObject conference = Find(session, "conference", request["ID"]);
            JObject reply = (JObject)NewCall(session, session.NewId("call"), conference["URI"], null);
            conference["ConnectionState"] = "DVCCS_Active";
            // A connected participant can be held, hung up and muted (DVAllowedParticipantAction).
            JObject self = new JObject { ["URI"] = SelfURI(session), ["IsSelf"] = true, ["State"] = "DVPS_Connected", ["AllowedActions"] = 1 | 4 | 8 };
            Table(session, "participant")[(string)self["URI"]] = self;
            session.AfterReply(() =>
            {
                session.Notify("IConferenceEvents_OnNewConferenceConnectionState", new JObject { ["conference_ID"] = conference["ID"], ["newState"] = "DVCCS_Active" });
                session.Notify("IParticipantsEvents_OnParticipantCreated", new JObject { ["conference_ID"] = conference["ID"], ["participant"] = self, ["state"] = "DVPS_Connected" });
            });
            return reply;
        }

        [Request("IConference_Leave")]
        static object LeaveConference(Session session, JObject request)
        {
            JObject conference = Find(session, "conference", request["ID"]);
            conference["ConnectionState"] = "DVCCS_Finished";
            string self = SelfURI(session);
            Table(session, "participant").Remove(self);
            session.AfterReply(() =>
            {
                session.Notify("IParticipantsEvents_OnParticipantRemoved", new JObject { ["conference_ID"] = conference["ID"], ["participant_URI"] = self });
                session.Notify("IConferenceEvents_OnNewConferenceConnectionState", new JObject { ["conference_ID"] = conference["ID"], ["newState"] = "DVCCS_Finished" });
            });
            return null;
        }

        [Request("IConference_ModifyLock")]
        static object ModifyLock(Session session, JObject request)
        {
            JObject conference = Find(session, "conference", request["ID"]);
            bool locked = (bool?)request["lockValue"] ?? false;
            session.AfterReply(() => session.Notify("IConferenceEvents_OnConferenceLockChanged", new JObject { ["conference_ID"] = conference["ID"], ["newLockValue"] = locked }));
            return null;
        }

        [Request("IConference_Remove")]
        static object RemoveConference(Session session, JObject request)
        {
            Removed(session, "conference", (string)Find(session, "conference", request["ID"])["ID"], "IConferencesEvents_OnConferenceRemoved", "conference_ID");
            return null;
        }

        /// <summary>
        /// The action is allowed when all its flags are among the participant's allowed actions.
        /// </summary>
        [Request("IParticipant_IsActionAllowed")]
        static object IsActionAllowed(Session session, JObject request)
        {
            JObject participant = Find(session, "participant", request["URI"]);
            int action = (int?)request["ac"] ?? 0;
            return new JObject { ["IsActionAllowed"] = action != 0 && ((int)participant["AllowedActions"] & action) == action };
        }

        static string SelfURI(Session session)
        {
            object aor;
            return session.State.TryGetValue("sipAOR", out aor) ? (string)aor : "sip:self@localhost";
        }

        [Request("IConferenceServices_Add")]
        static object AddConferenceService(Session session, JObject request)
        {
            JObject service = new JObject { ["URI"] = request["uri"], ["Type"] = request["srvType"] };
            return Created(session, "confservice", "URI", service, "IConferenceServicesEvents_OnConferenceServiceCreated", "conferenceService");
        }

        [Request("IConferenceServices_RemoveService")]
        static object RemoveConferenceService(Session session, JObject request)
        {
            Removed(session, "confservice", (string)Find(session, "confservice", request["uri"])["URI"], "IConferenceServicesEvents_OnConferenceServiceRemoved", "conferenceService_URI");
            return null;
        }

        #endregion

        #region CSTA sessions

        [Request("ICSTASessions_CreateNewCSTASession")]
        static object CreateNewCSTASession(Session session, JObject request)
        {
            return NewCSTASession(session, null);
        }

        [Request("ICSTASessions_CreateCSTASessionForCall")]
        static object CreateCSTASessionForCall(Session session, JObject request)
        {
            return NewCSTASession(session, Find(session, "call", request["call_CallID"])["CallID"]);
        }

        static object NewCSTASession(Session session, JToken callId)
        {
            JObject csta = new JObject { ["CallID"] = session.NewId("csta"), ["Call_CallID"] = callId, ["State"] = "DVAS_INVITING" };
            JObject reply = Created(session, "csta", "CallID", csta, "ICSTASessionsEvents_OnCSTASessionCreated", "cstaSession");
            CSTAState(session, csta, "DVAS_ESTABLISHED");
            return reply;
        }

        static void CSTAState(Session session, JObject csta, string state)
        {
            csta["State"] = state;
            session.AfterReply(() => session.Notify("ICSTASessionEvents_OnCSTASessionState", new JObject { ["session_CallID"] = csta["CallID"], ["newState"] = state }));
        }

        /// <summary>
        /// The remote party acknowledges each request with a response named after it
        /// (&lt;MakeCall .../&gt; gets &lt;MakeCallResponse/&gt;).
        /// </summary>
        [Request("ICSTASession_SendRequest")]
        static object SendCSTARequest(Session session, JObject request)
        {
            JObject csta = Find(session, "csta", request["CallID"]);
            string text = (string)request["request"] ?? "";
            string name = new string(text.TrimStart('<').TakeWhile(c => char.IsLetterOrDigit(c)).ToArray());
            JObject response = new JObject { ["session_CallID"] = csta["CallID"], ["responseID"] = int.Parse(session.NewId("r").Substring(2)), ["request"] = text, ["sResponse"] = "<" + name + "Response/>" };
            session.AfterReply(() => session.Notify("ICSTASessionEvents_OnIncomingResponse", response));
            return null;
        }

        [Request("ICSTASession_SendResponse")]
        static object SendCSTAResponse(Session session, JObject request)
        {
            Find(session, "csta", request["CallID"]);
            return null;
        }

        [Request("ICSTASession_Hangup")]
        static object HangupCSTA(Session session, JObject request)
        {
            CSTAState(session, Find(session, "csta", request["CallID"]), "DVAS_FINISHED");
            return null;
        }

        [Request("ICSTASession_Remove")]
        static object RemoveCSTA(Session session, JObject request)
        {
            Removed(session, "csta", (string)Find(session, "csta", request["CallID"])["CallID"], "ICSTASessionsEvents_OnCSTASessionRemoved", "cstaSession_CallID");
            return null;
        }

        #endregion

        #region registration, discovery, certificates, relays, UC extensions

        [Request("ISIPRegistration_SetSIPRegistration")]
        static object SetSIPRegistration(Session session, JObject request)
        {
            if (request["sipAOR"] != null && request["sipAOR"].Type == JTokenType.String)
                session.State["sipAOR"] = (string)request["sipAOR"];
            return null;
        }

        /// <summary>
        /// Registers the address of record that was set; without one the registration fails.
        /// </summary>
        [Request("ISIPRegistration_Enable")]
        static object EnableRegistration(Session session, JObject request)
        {
            bool hasAOR = session.State.ContainsKey("sipAOR");
            session.AfterReply(() =>
            {
                session.Notify("IEndpointEvents_OnSIPRegistrationState", new JObject { ["newState"] = "DV_Registering" });
                session.Notify("IEndpointEvents_OnSIPRegistrationState", hasAOR
                    ? new JObject { ["newState"] = "DV_Registered", ["SIPResponseCode"] = 200 }
                    : new JObject { ["newState"] = "DV_NotRegistered", ["reasonCode"] = "DVSR_AORNotDefined" });
            });
            return null;
        }

        [Request("ISIPRegistration_Disable")]
        static object DisableRegistration(Session session, JObject request)
        {
            session.AfterReply(() => session.Notify("IEndpointEvents_OnSIPRegistrationState", new JObject { ["newState"] = "DV_RegistrationDisabled" }));
            return null;
        }

        /// <summary>
        /// The stand-in reaches no servers: discovery is attempted and fails.
        /// </summary>
        [Request("IServerDiscoveryProvider_StartServerDiscovery")]
        static object StartServerDiscovery(Session session, JObject request)
        {
            session.AfterReply(() =>
            {
                session.Notify("IEndpointEvents_OnServerDiscoveryState", new JObject { ["state"] = "DVSD_Obtaining" });
                session.Notify("IEndpointEvents_OnServerDiscoveryState", new JObject { ["state"] = "DVSD_NotObtained", ["reasonCode"] = "DVSD_ServiceUnavailable" });
            });
            return null;
        }

        /// <summary>
        /// The stand-in reaches no token service: retrieval is attempted and fails.
        /// </summary>
        [Request("ICertificateProvider_ObtainCertificate")]
        static object ObtainCertificate(Session session, JObject request)
        {
            string reason = string.IsNullOrEmpty((string)request["stsURI"]) ? "DVCR_StsURINotDefined" : "DVCR_ServiceUnavailable";
            session.AfterReply(() =>
            {
                session.Notify("IEndpointEvents_OnCertificateRetrievalState", new JObject { ["state"] = "DVCR_Obtaining" });
                session.Notify("IEndpointEvents_OnCertificateRetrievalState", new JObject { ["state"] = "DVCR_NotObtained", ["reasonCode"] = reason });
            });
            return null;
        }

        [Request("IIceFirewallTraversal_AddMediaRelay")]
        static object AddMediaRelay(Session session, JObject request)
        {
            JObject relay = new JObject { ["ID"] = session.NewId("relay") };
            foreach (JProperty field in request.Properties().Where(p => p.Value.Type != JTokenType.Null))
                relay[char.ToUpperInvariant(field.Name[0]) + field.Name.Substring(1)] = field.Value;
            Table(session, "relay")[(string)relay["ID"]] = relay;
            session.AfterReply(() => session.Notify("IIceFirewallTraversalEvents_OnMediaRelayInfoCreated", new JObject { ["mediaRelayInfo"] = relay }));
            return null;
        }

        [Request("IIceFirewallTraversal_RemoveAllMediaRelays")]
        static object RemoveAllMediaRelays(Session session, JObject request)
        {
            foreach (string id in Table(session, "relay").Keys.ToList())
                Removed(session, "relay", id, "IIceFirewallTraversalEvents_OnMediaRelayInfoRemoved", "mediaRelayInfo_ID");
            return null;
        }

        /// <summary>
        /// Keeps the digits and a leading plus of the dial string as a tel: URI.
        /// </summary>
        [Request("IMicrosoftUCExtensions_NormalizeDialString")]
        static object NormalizeDialString(Session session, JObject request)
        {
            string dial = ((string)request["dialString"] ?? "").Trim();
            string digits = new string(dial.Where(char.IsDigit).ToArray());
            return new JObject { ["NormalizeDialString"] = "tel:" + (dial.StartsWith("+") ? "+" : "") + digits };
        }

        /// <summary>
        /// The emergency numbers the stand-in knows are 112 and 911, dialled as they are.
        /// </summary>
        [Request("IMicrosoftUCExtensions_IsEmergencyDialString")]
        static object IsEmergencyDialString(Session session, JObject request)
        {
            string dial = ((string)request["dialString"] ?? "").Trim();
            return new JObject { ["IsEmergencyDialString"] = dial == "112" || dial == "911" };
        }

        #endregion

        #region media sources and playbacks

        [Request("IMediaSourceManager_CreateMediaSource")]
        static object CreateMediaSource(Session session, JObject request)
        {
            string id = (string)request["id"] ?? session.NewId("source");
            JObject source = new JObject { ["ID"] = id, ["FileName"] = request["filename"] };
            Table(session, "source")[id + "|" + source["FileName"]] = source;
            session.Notify("IMediaSourceManagerEvents_OnMediaSourceCreated", new JObject { ["mediaSource"] = source });
            return new JObject { ["ID"] = id, ["FileName"] = source["FileName"] };
        }

        [Request("IMediaSource_StreamingEnd")]
        static object StreamingEnd(Session session, JObject request)
        {
            JObject source = Find(session, "source", request["ID"] + "|" + request["FileName"]);
            source["Complete"] = true;
            session.AfterReply(() => session.Notify("IMediaSourceEvents_OnCompleted", new JObject { ["mediaSource_ID"] = source["ID"], ["mediaSource_FileName"] = source["FileName"], ["complete"] = true }));
            return null;
        }

        [Request("IMediaPlaybackManager_CreateMediaPlayback")]
        static object CreateMediaPlayback(Session session, JObject request)
        {
            return Created(session, "playback", "ID", new JObject { ["ID"] = session.NewId("playback"), ["Loop"] = false }, "IMediaPlaybackManagerEvents_OnMediaPlaybackCreated", "mediaPlayback");
        }

        [Request("IMediaPlaybackManager_RemoveMediaPlayback")]
        static object RemoveMediaPlayback(Session session, JObject request)
        {
            Removed(session, "playback", (string)Find(session, "playback", request["mediaPlayback_ID"])["ID"], "IMediaPlaybackManagerEvents_OnMediaPlaybackRemoved", "mediaPlayback_ID");
            return null;
        }

        [Request("IMediaPlayback_SetMediaSource")]
        static object SetPlaybackSource(Session session, JObject request)
        {
            Find(session, "playback", request["ID"])["Source"] = Find(session, "source", request["mediaSource_ID"] + "|" + request["mediaSource_FileName"]);
            return null;
        }

        [Request("IMediaPlayback_Loop")]
        static object SetPlaybackLoop(Session session, JObject request)
        {
            Find(session, "playback", request["ID"])["Loop"] = request["Loop"];
            return null;
        }

        /// <summary>
        /// A playback that does not loop completes once its source has been played.
        /// </summary>
        [Request("IMediaPlayback_Play")]
        static object Play(Session session, JObject request)
        {
            JObject playback = Find(session, "playback", request["ID"]);
            if (playback["Source"] == null)
                throw new FaultException("Playback " + playback["ID"] + " has no media source");
            if (!(bool)playback["Loop"])
                session.AfterReply(() => session.Notify("IMediaPlaybackEvents_OnPlaybackCompleted", new JObject { ["mediaPlayback_ID"] = playback["ID"] }));
            return null;
        }

        #endregion
    }
}
