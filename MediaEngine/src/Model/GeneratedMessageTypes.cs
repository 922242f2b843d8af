/*
 * Hands the RMEP message layer its payload types by calling
 * MediaEngine.RMEP.RmepMessage.RegisterPayload once per type, in one top-to-bottom pass of 376
 * calls inside the static, parameterless Register method. The class has no fields and Register
 * returns nothing, so its whole effect is whatever RegisterPayload keeps from each Type argument.
 * The calls are grouped by enclosing class, with Methods classes usually before their Events
 * classes. Each Reply type is registered directly after its request, and every Events type name
 * begins with On. Because every argument is a typeof expression, renaming or deleting a payload
 * type breaks the build here rather than at run time.
 */
namespace MediaEngine.Model {
    
    
    /// <summary>
    /// RMEP message types.
    /// </summary>
    public class GeneratedMessageTypes {
        
        /// <summary>
        /// Registers message types.
        /// </summary>
        public static void Register() {
            // SOCKSProxyMethods opens the list with three setters for the enabled flag, server
            // address and server port. Each setting is its own payload type, and none of the three
            // has a Reply type. Nothing in Register stops it from running twice; a second run
            // would pass every type again, and what that does depends on RegisterPayload.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SOCKSProxyMethods.SetEnabled));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SOCKSProxyMethods.SetServerAddress));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SOCKSProxyMethods.SetServerPort));
            // NetworkingMethods holds only setters and no Reply types. Several come as a settings
            // type plus a defaults type (SetSIPSettings and SetSIPDefaults, SetSecureSIPSettings
            // and SetSecureSIPDefaults, SetRTP and SetRTPDefaults), and each of these is
            // registered as a separate type.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.NetworkingMethods.SetPreferredInterface));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.NetworkingMethods.SetSIPSettings));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.NetworkingMethods.SetSIPDefaults));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.NetworkingMethods.SetSecureSIPSettings));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.NetworkingMethods.SetSecureSIPDefaults));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.NetworkingMethods.SetSIPProxy));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.NetworkingMethods.SetRTP));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.NetworkingMethods.SetRTPDefaults));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.NetworkingMethods.SetSIPUserAgent));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.NetworkingMethods.SetDualVideo));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.NetworkingMethods.SetSIPCompatibilityMode));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.NetworkingMethods.SetMediaEncryptionPolicy));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.NetworkingMethods.SetTraceRouteProperty));
            // IncomingPresentationMethods and OutgoingPresentationMethods both declare a type
            // named StopPresentation (here and two lines below). Since typeof yields the fully
            // qualified type, they are two distinct arguments; only the enclosing class tells them
            // apart, so keying payloads by simple name alone would merge them.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.IncomingPresentationMethods.SetVideoWindowHandle));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.IncomingPresentationMethods.StopPresentation));
            // OutgoingPresentationMethods has Start and Continue types for Monitor, Window and
            // Area. The Area pair comes after the CanBeShared pair instead of beside the Monitor
            // and Window pairs. The order here follows source order only and doesn't group the
            // three variants.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.OutgoingPresentationMethods.StartMonitorPresentation));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.OutgoingPresentationMethods.StartWindowPresentation));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.OutgoingPresentationMethods.StopPresentation));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.OutgoingPresentationMethods.ContinueMonitorPresentation));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.OutgoingPresentationMethods.ContinueWindowPresentation));
            // CanBeShared is the first request followed directly by its Reply. The whole list
            // keeps this rule: every type whose name ends in Reply is registered on the line right
            // after the type it answers. Keep that adjacency when adding a request that has an
            // answer.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.OutgoingPresentationMethods.CanBeShared));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.OutgoingPresentationMethods.CanBeSharedReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.OutgoingPresentationMethods.StartAreaPresentation));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.OutgoingPresentationMethods.ContinueAreaPresentation));
            // FECCManagerMethods starts with two setters that have no Reply. Then come six
            // Is...Supported queries, from IsPanSupported to IsDoubleResolutionSISupported. Each
            // is immediately followed by its own Reply type, so this group alone has twelve types.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.SetPresetsNum));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.SetDefaultVideoSourceID));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.IsPanSupported));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.IsPanSupportedReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.IsTiltSupported));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.IsTiltSupportedReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.IsZoomSupported));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.IsZoomSupportedReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.IsFocusSupported));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.IsFocusSupportedReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.IsMotionVideoSupported));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.IsMotionVideoSupportedReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.IsNormalResolutionSISupported));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.IsNormalResolutionSISupportedReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.IsDoubleResolutionSISupported));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.IsDoubleResolutionSISupportedReply));
            // The six SendCommand types (PTZF, PTZFStart, PTZFStop, SelectVideoSource,
            // StorePreset, ActivatePreset) have no Reply types. PTZF, PTZFStart and PTZFStop are
            // registered as three separate types rather than one type with a mode.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.SendCommandPTZF));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.SendCommandPTZFStart));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.SendCommandPTZFStop));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.SendCommandSelectVideoSource));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.SendCommandStorePreset));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.SendCommandActivatePreset));
            // GetVideoSourceIDs and VideoSourceName each have a Reply, even though VideoSourceName
            // has no Get prefix. When deciding whether a type has an answer, check for a following
            // Reply type and not the request's name.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.GetVideoSourceIDs));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.GetVideoSourceIDsReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.VideoSourceName));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.FECCManagerMethods.VideoSourceNameReply));
            // CallMethods is the longest run of any class here, 33 types from Invite to
            // SetVideoWindowHandle. Many of its simple names, such as Invite, Answer, Refuse,
            // Hangup, Reinvite, Remove and Transfer, appear again as different types in
            // SIPCallMethods and MediaCallMethods.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.Invite));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.Answer));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.Refuse));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.Hangup));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.Hold));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.Resume));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.Reinvite));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.SendDTMFTone));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.Remove));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.Transfer));
            // Only DualTransfer and AcceptTransfer in CallMethods are followed by Reply types.
            // Transfer, RejectTransfer, Park, TransferToPeer and Redirect have none.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.DualTransfer));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.DualTransferReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.AcceptTransfer));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.AcceptTransferReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.RejectTransfer));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.Park));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.SendVRCPMessage));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.TransferToPeer));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.Redirect));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.SendVSR));
            // The rest of CallMethods is setters, from SetUseRemoteOffer to SetVideoWindowHandle,
            // and none has a Reply. SetVideoWindowHandle is declared in three classes
            // (IncomingPresentationMethods, CallMethods and MediaCallMethods), and each is
            // registered as its own type.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.SetUseRemoteOffer));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.SetAllowAudio));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.SetAllowVideo));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.SetReceiveAudio));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.SetReceiveVideo));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.SetUseDynamicBandwidth));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.SetAllowedAudioMode));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.SetAllowedVideoMode));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.SetMaximumReceiveBitrate));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.SetPreferredReceiveBitrate));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.SetMaximumTransmitBitrate));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.SetMinimumTransmitBitrate));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallMethods.SetVideoWindowHandle));
            // CallEvents is the first Events class. Like every Events class in this list, all its
            // type names begin with On, and no Methods type does. A new event type added to an
            // Events class should follow the same prefix to stay consistent with its neighbours.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallEvents.OnCallState));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallEvents.OnUpdatedInfo));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallEvents.OnTransferOffered));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallEvents.OnIncomingPresentationState));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallEvents.OnOutgoingPresentationState));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallEvents.OnUpdatedFECCState));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallEvents.OnIncomingVRCPMessage));
            // CallsMethods, the plural class, is separate from CallMethods. It has two creation
            // requests, CreateNewCall and CreateNewCallEx, each followed by its own Reply.
            // RemoveTerminatedCalls has no Reply.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallsMethods.CreateNewCall));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallsMethods.CreateNewCallReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallsMethods.CreateNewCallEx));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallsMethods.CreateNewCallExReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallsMethods.RemoveTerminatedCalls));
            // CallsEvents registers OnCallCreated and OnCallRemoved. SIPCallsEvents and
            // MediaCallsEvents declare the same two names, giving three parallel Created and
            // Removed pairs that differ only in their enclosing class.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallsEvents.OnCallCreated));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallsEvents.OnCallRemoved));
            // SIPCallMethods reuses many CallMethods names as distinct types. It adds
            // AcceptReinvite and RejectReinvite, which CallMethods lacks, and AcceptTransferReply
            // is its only Reply type.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallMethods.Invite));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallMethods.Answer));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallMethods.Refuse));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallMethods.Reinvite));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallMethods.AcceptReinvite));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallMethods.RejectReinvite));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallMethods.Hangup));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallMethods.Remove));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallMethods.Transfer));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallMethods.AcceptTransfer));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallMethods.AcceptTransferReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallMethods.RejectTransfer));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallMethods.Park));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallMethods.Redirect));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallMethods.SetUseRemoteOffer));
            // SIPCallEvents repeats OnCallState and OnTransferOffered from CallEvents as separate
            // types. OnVideoIFrameRequested appears again in MediaCallEvents.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallEvents.OnCallState));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallEvents.OnTransferOffered));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallEvents.OnVideoIFrameRequested));
            // SIPCallsMethods holds a single request, CreateNewCall, with its Reply. Unlike
            // CallsMethods it has no Ex variant and no RemoveTerminated type.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallsMethods.CreateNewCall));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallsMethods.CreateNewCallReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallsEvents.OnCallCreated));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPCallsEvents.OnCallRemoved));
            // MediaCallMethods opens with PrepareOffer, ProcessAnswer, PrepareAnswer and
            // FinishTransaction, registered before its call-control types. No type in
            // MediaCallMethods has a Reply, across all 31 of its lines.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.PrepareOffer));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.ProcessAnswer));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.PrepareAnswer));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.FinishTransaction));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SendDTMFTone));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.Hangup));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.Remove));
            // These setters share names with CallMethods setters but are separate types. The
            // bitrate limits here are split into audio and video types, for example
            // SetMaximumAudioTransmitBitrate and SetMaximumVideoTransmitBitrate. CallMethods
            // instead has single types such as SetMaximumTransmitBitrate.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetAllowAudio));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetAllowVideo));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetUseDynamicBandwidth));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetAllowedAudioMode));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetAllowedVideoMode));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetPreferredReceiveBitrate));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetMinimumTransmitBitrate));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetMuteAudioCapture));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetMuteAudioPlayback));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetMuteVideoCapture));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetMaximumAudioTransmitBitrate));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetMaximumVideoTransmitBitrate));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetMaximumAudioReceiveBitrate));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetMaximumVideoReceiveBitrate));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetBandwidthManagementPolicy));
            // The port range setters come as one audio type and one video type, so each kind of
            // media has its own payload type rather than a shared one with a media field.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetAudioPortRange));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetVideoPortRange));
            // Two window-handle setters (video and preview) are followed by three preferred-device
            // setters, one each for audio capture, audio playback and video capture.
            // SetAudioMediaSource and SetVideoSubscriptionMode come last.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetVideoWindowHandle));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetPreviewWindowHandle));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetPreferredAudioCaptureDevice));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetPreferredAudioPlaybackDevice));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetPreferredVideoCaptureDevice));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetAudioMediaSource));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallMethods.SetVideoSubscriptionMode));
            // MediaCallEvents registers eleven On types, from OnCallState to
            // OnVideoSubscriptionChanged. OnCallState, OnUpdatedInfo and OnVideoIFrameRequested
            // repeat names used in other Events classes. OnDeviceSelectionChanged appears again in
            // EndpointEvents.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallEvents.OnCallState));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallEvents.OnDeviceSelectionChanged));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallEvents.OnVolumeChanged));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallEvents.OnUpdatedInfo));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallEvents.OnVideoIFrameRequested));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallEvents.OnDominantSpeakerChanged));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallEvents.OnAudioSourceDescriptionChanged));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallEvents.OnVideoSourceDescriptionChanged));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallEvents.OnAudioContributingSourcesChanged));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallEvents.OnVideoContributingSourcesChanged));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallEvents.OnVideoSubscriptionChanged));
            // MediaCallsMethods and MediaCallsEvents follow the same shape as the SIPCalls
            // classes: one CreateNewCall with its Reply, then the OnCallCreated and OnCallRemoved
            // events.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallsMethods.CreateNewCall));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallsMethods.CreateNewCallReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallsEvents.OnCallCreated));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaCallsEvents.OnCallRemoved));
            // SIPRegistrationMethods has four types (Enable, Disable, SetSIPRegistration,
            // RegisterNow), and none has a Reply.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPRegistrationMethods.Enable));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPRegistrationMethods.Disable));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPRegistrationMethods.SetSIPRegistration));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.SIPRegistrationMethods.RegisterNow));
            // CertificateProviderMethods and ServerDiscoveryProviderMethods each register only one
            // type, and neither has a Reply or an Events class in this list.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CertificateProviderMethods.ObtainCertificate));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ServerDiscoveryProviderMethods.StartServerDiscovery));
            // DeviceMethods pairs GetVolume and GetMasterVolume with Reply types. EditProperties,
            // SetPriority and SetVolume have none.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.DeviceMethods.SetPriority));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.DeviceMethods.EditProperties));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.DeviceMethods.GetVolume));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.DeviceMethods.GetVolumeReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.DeviceMethods.GetMasterVolume));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.DeviceMethods.GetMasterVolumeReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.DeviceMethods.SetVolume));
            // HIDControlMethods registers seven types, ResetAll and six setters, and none has a
            // Reply.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.HIDControlMethods.ResetAll));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.HIDControlMethods.SetDisplaySetupInfo));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.HIDControlMethods.SetDisplayControl));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.HIDControlMethods.SetIcons));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.HIDControlMethods.SetLCDText));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.HIDControlMethods.SetLEDState));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.HIDControlMethods.SetPresenceLED));
            // WindowHandlesMethods has Add, Remove and RemoveAll. WindowHandlesEvents has only
            // OnWindowHandleAdded and OnWindowHandleRemoved, so RemoveAll has no event type of its
            // own here.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.WindowHandlesMethods.Add));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.WindowHandlesMethods.Remove));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.WindowHandlesMethods.RemoveAll));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.WindowHandlesEvents.OnWindowHandleAdded));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.WindowHandlesEvents.OnWindowHandleRemoved));
            // MediaControlsMethods runs for 28 types, from SetPreferredDevice to
            // SetDeviceDisplayString. GetAudioMainOutputVolume is its only request with a Reply.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetPreferredDevice));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SimulateDevices));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetVideoSourceFile));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetAudioInputVolume));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetAudioOutputVolume));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetRingingVolume));
            // GetAudioMainOutputVolumeReply follows its request on the next line, in keeping with
            // the Reply adjacency rule used throughout the list.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.GetAudioMainOutputVolume));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.GetAudioMainOutputVolumeReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetAudioMute));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetVideoMute));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetStartCallsWithVideoMuteOn));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetEnableAudioInputLevel));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetVideoRenderingMode));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.PlaybackTestAudio));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetDefaultAcousticEchoCancellation));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetCenterRemoteVideo));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetCropVideoTo16X9));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetAudioSourceFile));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetVideoMonitorCapture));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetVideoWindowCapture));
            // SetRingtoneFile, StartRinging and StopRinging are three separate types; the start
            // and stop actions are not one type with a flag.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetRingtoneFile));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.StartRinging));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.StopRinging));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetDefaultMicrophoneGainControl));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetAECDefault));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetNewDevicePriorityPolicy));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetDeviceDisplayPresence));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaControlsMethods.SetDeviceDisplayString));
            // DebugMediaControlsMethods is its own class with four setters and no Reply.
            // Echo-related types also exist in MediaControlsMethods
            // (SetDefaultAcousticEchoCancellation, SetAECDefault), but those are different types.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.DebugMediaControlsMethods.SetEchoSuppression));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.DebugMediaControlsMethods.SetNoiseSuppression));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.DebugMediaControlsMethods.SetAGC));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.DebugMediaControlsMethods.SetJustEchoCancellation));
            // IceFirewallTraversal registers two method types, AddMediaRelay and
            // RemoveAllMediaRelays, then two event types. There is no single-relay remove type,
            // and the events cover creation and removal of relay info.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.IceFirewallTraversalMethods.AddMediaRelay));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.IceFirewallTraversalMethods.RemoveAllMediaRelays));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.IceFirewallTraversalEvents.OnMediaRelayInfoCreated));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.IceFirewallTraversalEvents.OnMediaRelayInfoRemoved));
            // LicensingMethods has seven types. Only ComputerID is followed by a Reply;
            // StartTrialPeriod, ActivateLicense, DeactivateLicense, UnlockLicense and SetProxy
            // have none.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.LicensingMethods.StartTrialPeriod));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.LicensingMethods.ActivateLicense));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.LicensingMethods.DeactivateLicense));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.LicensingMethods.UnlockLicense));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.LicensingMethods.ComputerID));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.LicensingMethods.ComputerIDReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.LicensingMethods.SetProxy));
            // DebugLoggingMethods registers SetConfiguration and Log, and neither has a Reply.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.DebugLoggingMethods.SetConfiguration));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.DebugLoggingMethods.Log));
            // HardwareCapsMethods is a single request and its Reply, and that is the whole class.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.HardwareCapsMethods.GetDevicesInformation));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.HardwareCapsMethods.GetDevicesInformationReply));
            // CallLogMethods has Set and Purge without Reply types, then Query with QueryReply on
            // the next line.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallLogMethods.Set));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallLogMethods.Purge));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallLogMethods.Query));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CallLogMethods.QueryReply));
            // CodecSettingsMethods contributes a single setter, SetOfferedCodecs.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CodecSettingsMethods.SetOfferedCodecs));
            // CSTASessionEvents is registered before CSTASessionMethods, the only class pair in
            // this list whose Events come ahead of its Methods. Registration order here follows
            // source order only.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionEvents.OnCSTASessionState));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionEvents.OnIncomingRequest));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionEvents.OnIncomingRequestTimeout));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionEvents.OnIncomingResponse));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionEvents.OnIncomingResponseFailure));
            // CSTASessionMethods has six types, and none has a Reply. Request and response
            // handling is split into SendRequest, SendResponse, RejectRequest and ConsumeResponse,
            // next to the OnIncomingRequest and OnIncomingResponse event types above.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionMethods.SendRequest));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionMethods.SendResponse));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionMethods.RejectRequest));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionMethods.ConsumeResponse));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionMethods.Hangup));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionMethods.Remove));
            // CSTASessionsMethods has two creation requests, CreateNewCSTASession and
            // CreateCSTASessionForCall, each with its Reply. SetCSTASettings and
            // RemoveTerminatedCSTASessions have none.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionsMethods.SetCSTASettings));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionsMethods.CreateNewCSTASession));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionsMethods.CreateNewCSTASessionReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionsMethods.CreateCSTASessionForCall));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionsMethods.CreateCSTASessionForCallReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionsMethods.RemoveTerminatedCSTASessions));
            // CSTASessionsEvents follows the Created and Removed pattern of the other plural
            // Events classes.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionsEvents.OnCSTASessionCreated));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.CSTASessionsEvents.OnCSTASessionRemoved));
            // ParticipantMethods has six actions without a Reply, then IsActionAllowed with its
            // Reply.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ParticipantMethods.Hold));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ParticipantMethods.Resume));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ParticipantMethods.Hangup));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ParticipantMethods.Mute));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ParticipantMethods.Unmute));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ParticipantMethods.Remove));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ParticipantMethods.IsActionAllowed));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ParticipantMethods.IsActionAllowedReply));
            // ParticipantsMethods registers seven Add types, from AddSelf to AddDialInParticipant,
            // and none has a Reply.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ParticipantsMethods.AddSelf));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ParticipantsMethods.AddSelfDialOut));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ParticipantsMethods.AddByTransfer));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ParticipantsMethods.AddByDualTransfer));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ParticipantsMethods.AddParticipant));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ParticipantsMethods.AddNonAVParticipant));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ParticipantsMethods.AddDialInParticipant));
            // ParticipantsEvents has the usual created and removed pair, named
            // OnParticipantCreated and OnParticipantRemoved.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ParticipantsEvents.OnParticipantCreated));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ParticipantsEvents.OnParticipantRemoved));
            // ConferenceMethods starts with three request and Reply pairs: CreateCall, Initialize
            // and Accept. Reject, Leave, MuteAll, UnmuteAll, Remove and ModifyLock have no Reply.
            // Accept has an answer type while Reject does not.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceMethods.CreateCall));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceMethods.CreateCallReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceMethods.Initialize));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceMethods.InitializeReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceMethods.Accept));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceMethods.AcceptReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceMethods.Reject));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceMethods.Leave));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceMethods.MuteAll));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceMethods.UnmuteAll));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceMethods.Remove));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceMethods.ModifyLock));
            // ConferenceEvents registers five On types about connection state, participant state
            // and media state, participants leaving, and lock changes.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceEvents.OnNewConferenceConnectionState));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceEvents.OnParticipantStateChanged));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceEvents.OnParticipantLeaveConference));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceEvents.OnParticipantMediaStateChanged));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceEvents.OnConferenceLockChanged));
            // ConferencesMethods has three request and Reply pairs (GetConferenceByURI,
            // CreateNewConference, Join). RemoveFinishedConferences has no Reply.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferencesMethods.GetConferenceByURI));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferencesMethods.GetConferenceByURIReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferencesMethods.CreateNewConference));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferencesMethods.CreateNewConferenceReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferencesMethods.Join));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferencesMethods.JoinReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferencesMethods.RemoveFinishedConferences));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferencesEvents.OnConferenceCreated));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferencesEvents.OnConferenceRemoved));
            // ConferenceServicesMethods pairs Add with AddReply, then RemoveService and
            // SetEnabled. SetEnabled is also the name of a SOCKSProxyMethods type on the first
            // registration line, and the two are distinct types.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceServicesMethods.Add));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceServicesMethods.AddReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceServicesMethods.RemoveService));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceServicesMethods.SetEnabled));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceServicesEvents.OnConferenceServiceCreated));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.ConferenceServicesEvents.OnConferenceServiceRemoved));
            // MicrosoftUCExtensionsMethods has two request and Reply pairs, NormalizeDialString
            // and IsEmergencyDialString, then SetCallRoutingXML without a Reply.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MicrosoftUCExtensionsMethods.NormalizeDialString));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MicrosoftUCExtensionsMethods.NormalizeDialStringReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MicrosoftUCExtensionsMethods.IsEmergencyDialString));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MicrosoftUCExtensionsMethods.IsEmergencyDialStringReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MicrosoftUCExtensionsMethods.SetCallRoutingXML));
            // MediaSourceMethods registers StreamingMetadata, StreamingFrame and StreamingEnd as
            // three separate types, followed by the single OnCompleted event type.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaSourceMethods.StreamingMetadata));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaSourceMethods.StreamingFrame));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaSourceMethods.StreamingEnd));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaSourceEvents.OnCompleted));
            // MediaSourceManagerMethods has one creation request with its Reply. Its Events class
            // has the Created and Removed pair, with no remove method type.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaSourceManagerMethods.CreateMediaSource));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaSourceManagerMethods.CreateMediaSourceReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaSourceManagerEvents.OnMediaSourceCreated));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaSourceManagerEvents.OnMediaSourceRemoved));
            // MediaPlaybackMethods registers five types and none has a Reply. MediaPlaybackEvents
            // adds OnPlaybackCompleted.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaPlaybackMethods.SetLoop));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaPlaybackMethods.SetMediaSource));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaPlaybackMethods.AddPlaybackDevice));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaPlaybackMethods.Play));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaPlaybackMethods.Stop));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaPlaybackEvents.OnPlaybackCompleted));
            // MediaPlaybackManagerMethods pairs CreateMediaPlayback with its Reply, while
            // RemoveMediaPlayback has none. The created and removed event types follow.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaPlaybackManagerMethods.CreateMediaPlayback));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaPlaybackManagerMethods.CreateMediaPlaybackReply));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaPlaybackManagerMethods.RemoveMediaPlayback));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaPlaybackManagerEvents.OnMediaPlaybackCreated));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.MediaPlaybackManagerEvents.OnMediaPlaybackRemoved));
            // TestingMethods registers nine types in three sets numbered 1 to 3: SetTestAttr,
            // TestMethod and TestParams. None has a Reply.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.TestingMethods.SetTestAttr1));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.TestingMethods.SetTestAttr2));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.TestingMethods.SetTestAttr3));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.TestingMethods.TestMethod1));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.TestingMethods.TestMethod2));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.TestingMethods.TestMethod3));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.TestingMethods.TestParams1));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.TestingMethods.TestParams2));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.TestingMethods.TestParams3));
            // EndpointMethods holds two types, SetAcceptSignalingOnlyCalls and Test, and neither
            // has a Reply.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointMethods.SetAcceptSignalingOnlyCalls));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointMethods.Test));
            // EndpointEvents is the last class and runs for 28 On types to the end of Register,
            // matching MediaControlsMethods for length.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnNetworkingState));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnSIPRegistrationState));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnCertificateRetrievalState));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnServerDiscoveryState));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnDeviceAvailabilityChanged));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnDeviceSelectionChanged));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnAudioInputVolumeChanged));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnAudioOutputVolumeChanged));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnRingingVolumeChanged));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnOffHook));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnAudioMute));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnRedialPressed));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnHIDEvent));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnProvisioningUpdated));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnCallRoutingXMLUpdated));
            // OnTestEvent1 to OnTestEvent3 follow the same numbering as the TestingMethods types.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnTestEvent1));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnTestEvent2));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnTestEvent3));
            // These four call-notification types split incoming and outgoing calls, each as a
            // general and a SIP variant, all four as separate types.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnIncomingCall));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnOutgoingCall));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnIncomingSIPCall));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnOutgoingSIPCall));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnNewCallAllowedState));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnIncomingCSTASession));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnNewConferenceAllowedState));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnIncomingInvitationToConference));
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnCalledIntoConference));
            // This is the last registration; Register returns right after it. Any type added to
            // the list must go inside this method to be passed to RegisterPayload.
            MediaEngine.RMEP.RmepMessage.RegisterPayload(typeof(MediaEngine.Model.EndpointEvents.OnConferenceServiceProvisioned));
        }
    }
}
