/*
 * Implements a COM-visible media channel for one media type (audio or main video, with some
 * handling for other video types) on top of a MediaEngine media call. Devices, preview and
 * playback windows, mute flags and video subscription settings can all be supplied before the call
 * exists; they are cached in fields and replayed onto the call by SetMediaCall. After that,
 * AttachDevice and SetProperty apply changes to the live call straight away. Callbacks from the
 * call (source descriptions, contributing sources, video subscription changes) are translated into
 * the COM events declared below and into internal events used elsewhere in the connector. Video
 * subscription requests are debounced through a short one-shot dispatcher timer, so several
 * property changes produce a single engine call.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Threading;

using MediaEngine;
using MediaEngine.Model;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using MediaEngine.WindowTracking;
using SFB.MediaManagerEx;

namespace SFBConnector
{
    /// <summary>
    /// Exposed to COM with late-bound dispatch, and raises its events through the
    /// _IMediaChannelEventsEx source interface. Channel information properties such as MediaType
    /// and MediaConfig come from the MediaChannelInfoExImpl base class, which is why QueryProperty
    /// can return the channel itself as the info object.
    /// </summary>
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(_IMediaChannelEventsEx))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    class MediaChannelExImpl : MediaChannelInfoExImpl, IMediaChannelEx, _IMediaChannelEventsEx_Event
    {
        /// <summary>
        /// One logger is shared by every channel instance, so messages from audio and video
        /// channels go to the same log and are told apart by the media type written into many of
        /// the messages.
        /// </summary>
        private static Logger logger = new Logger(typeof(MediaChannelExImpl));

        /// <summary>
        /// Standard HRESULT for an invalid argument. Every rejected attach point, media type,
        /// direction or unsupported remote version in this class is reported to the COM caller with
        /// this code.
        /// </summary>
        private const int E_INVALIDARG = unchecked((int)0x80070057);

        /// <summary>
        /// Stays null until SetMediaCall supplies a call. Most methods check it and either cache
        /// the request for later replay or return quietly while it is null.
        /// </summary>
        private MediaCall mediaCall = null;
        /// <summary>
        /// The owning platform. It provides the device collection that AttachDevice searches, the
        /// client used for version checks and telemetry, and it is passed on to the remote video
        /// windows.
        /// </summary>
        private MediaPlatformExImpl mediaPlatform = null;

        // The device is set before the media call is created (used for preferred device when making the call)
        private MediaDeviceExImpl AudioCaptureDevice = null;
        /// <summary>
        /// Render-side counterpart of AudioCaptureDevice. QueryDevice reports it for the audio sink
        /// attach point, and SetMediaCall replays it as the preferred playback device.
        /// </summary>
        private MediaDeviceExImpl AudioRenderDevice = null;
        /// <summary>
        /// Camera chosen for a main video channel. It is replayed by SetMediaCall and compared by
        /// display name in AttachDevice to decide whether device metrics need updating.
        /// </summary>
        private MediaDeviceExImpl VideoCaptureDevice = null;
        /// <summary>
        /// Reported by QueryDevice for the microphone attach point only when no capture device is
        /// set. AttachDevice clears it when the microphone is detached.
        /// </summary>
        private MediaPlayerDeviceExImpl AudioMediaSource = null;

        // The window is set after the media call is made (used for rendering based on whether it is playback or preview)
        private MediaVideoSinkDeviceExImpl VideoPlaybackPseudoDevice = null;
        /// <summary>
        /// Pseudo device whose window handle drives local preview rendering. While it is set, this
        /// channel is subscribed to its handle-change event through OnVideoPreviewHWNDChanged.
        /// </summary>
        private MediaVideoSinkDeviceExImpl VideoPreviewPseudoDevice = null;
        /// <summary>
        /// Created lazily and then shared, so the connectivity flag written by
        /// SetConnectivityCheckFailed is visible through the object returned by GetDiagnosticData,
        /// whichever of the two runs first.
        /// </summary>
        private MediaDiagnosticDataExImpl mediaDiagnosticData = null;

        /// <summary>
        /// Last mute state confirmed by the engine for audio capture. It changes only in the
        /// success callback of SetMuteAudioCapture, and QueryProperty reports it as the
        /// STREAM_PAUSED value.
        /// </summary>
        private bool muteAudioCapture = false;
        /// <summary>
        /// Last confirmed mute state for audio playback. Like muteAudioCapture, it is updated only
        /// after the engine reports success.
        /// </summary>
        private bool muteAudioPlayback = false;
        /// <summary>
        /// Mute state for video capture. Unlike the audio flags, it is set before the engine
        /// answers and put back to its earlier value if the engine reports failure.
        /// </summary>
        private bool muteVideoCapture = false;

        /// <summary>
        /// Created the first time a playback handle arrives while a call exists. After that it is
        /// reused and re-initialized on every handle change, and Terminate shuts it down.
        /// </summary>
        private RemotePlaybackWindow videoPlaybackWindow = null;
        /// <summary>
        /// Preview counterpart of videoPlaybackWindow. It follows the same lazy-creation and reuse
        /// rules.
        /// </summary>
        private RemotePreviewWindow videoPreviewWindow = null;

        /// <summary>
        /// Starts at the enum's default value. It is changed only through SetProperty, which
        /// refuses the automatic mode, and it is sent to the engine by UpdateVideoSubscription.
        /// </summary>
        private MM_EX_VIDEO_SUBSCRIPTION_MODE videoSubscriptionMode;

        /// <summary>
        /// Sentinel source IDs taken from the top of the uint range. NONE means no remote video
        /// source is subscribed and is the starting value of both source ID fields. ANY is refused
        /// by SetProperty.
        /// </summary>
        internal const uint MM_EX_SOURCE_NONE = 0xFFFFFFFF;
        internal const uint MM_EX_SOURCE_ANY  = 0xFFFFFFFE;
        /// <summary>
        /// The source the COM caller asked for, as set through SetProperty. actualVideoSourceId is
        /// the source the engine last reported through mediaCall_OnVideoSubscriptionChanged. When
        /// the two match, UpdateVideoSubscription raises the change event itself.
        /// </summary>
        private uint configuredVideoSourceId = MM_EX_SOURCE_NONE;
        private uint actualVideoSourceId = MM_EX_SOURCE_NONE;

        /// <summary>
        /// Only stores the platform. No device, window or call state is set up until AttachDevice,
        /// SetMediaCall or SetProperty is called.
        /// </summary>
        public MediaChannelExImpl(ref MediaPlatformExImpl mPlatform)
        {
            this.mediaPlatform = mPlatform;
        }

        /// <summary>
        /// Releases only the remote rendering windows, and only those that were created. Device
        /// fields, event subscriptions and the call reference are left as they are.
        /// </summary>
        public void Terminate()
        {
            // Terminate the playback window if it is not null
            if (videoPlaybackWindow != null)
                videoPlaybackWindow.Terminate();

            // Terminate the preview window if it is not null
            if (videoPreviewWindow != null)
                videoPreviewWindow.Terminate();
        }

        /// <summary>
        /// Routes a device to the call according to both MediaType and AttachPoint. A null device
        /// detaches, a video sink pseudo device binds window tracking, a player device sets a
        /// file-based audio source, and any other MediaDeviceExImpl becomes a preferred device.
        /// Combinations not listed below are ignored without error, except rejected pseudo devices
        /// and unknown device classes, which throw E_INVALIDARG.
        /// </summary>
        public void AttachDevice(MM_EX_ATTACH_POINT AttachPoint, IMediaDeviceEx pMediaDevice)
        {
            logger.MethodEnter();

            /* AttachDevice(AP_AUDIO_SINK/AP_AUDIO_CAPTURE, NULL) is called when the device has been plugged out.
            */
            if (pMediaDevice == null)
            {
                // Detach is handled only for audio and main video channels. A null device on any
                // other media type, or on an attach point not listed here, simply returns.
                if (this.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO)
                {
                    if (AttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_MIC)
                    {
                        logger.Debug("Resetting preferred audio capture device and audio media source");
                        if (this.mediaCall != null)
                        {
                            // Clears the engine preference while a call exists. Clearing the
                            // cached fields below also matters without a call, because otherwise
                            // SetMediaCall would replay the unplugged device later.
                            mediaCall.SetPreferredAudioCaptureDevice(null, null, null);
                            mediaCall.SetAudioMediaSource(null, null, null);
                        }
                        this.AudioCaptureDevice = null;
                        this.AudioMediaSource = null;
                    }
                    else if (AttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_SINK)
                    {
                        logger.Debug("Resetting preferred audio playback device");
                        if (this.mediaCall != null)
                        {
                            // Only the playback preference is reset. Any preview or capture state
                            // on this channel is left alone.
                            mediaCall.SetPreferredAudioPlaybackDevice(null, null, null);
                        }
                        this.AudioRenderDevice = null;
                    }
                }
                else if (this.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO)
                {
                    if (AttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_CAMERA)
                    {
                        logger.Debug("Resetting preferred video capture device");
                        if (this.mediaCall != null)
                        {
                            mediaCall.SetPreferredVideoCaptureDevice(null, null, null);
                        }
                        this.VideoCaptureDevice = null;
                    }
                    else if (AttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_SINK)
                    {
                        // The handler is detached before the field is cleared, so later handle
                        // changes on the shared pseudo device no longer redirect this call's
                        // rendering.
                        logger.Debug("Resetting video rendering");
                        // Stop tracking the previous PseudoDevice
                        if (this.VideoPlaybackPseudoDevice != null)
                            this.VideoPlaybackPseudoDevice.OnVideoWindowHWNDChanged -= new MediaVideoSinkDeviceExImpl.OnVideoWindowHWNDChangedHandler(OnVideoPlaybackHWNDChanged);
                        // The rendering handle is cleared directly through WindowTracking with
                        // zero handles, and videoPlaybackWindow is left in place. This differs
                        // from the preview path below, which routes through
                        // OnVideoPreviewHWNDChanged.
                        this.VideoPlaybackPseudoDevice = null;
                        // Stop rendering to the video window by setting it to null
                        if (this.mediaCall != null)
                            WindowTracking.SetVideoWindowHandleEx(mediaCall, IntPtr.Zero, IntPtr.Zero, null, null);
                    }
                    else if (AttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_PREVIEW)
                    {
                        logger.Debug("Resetting video preview");
                        // Stop tracking the previous PseudoDevice
                        if (this.VideoPreviewPseudoDevice != null)
                            this.VideoPreviewPseudoDevice.OnVideoWindowHWNDChanged -= new MediaVideoSinkDeviceExImpl.OnVideoWindowHWNDChangedHandler(OnVideoPreviewHWNDChanged);
                        // Passing a zero handle makes OnVideoPreviewHWNDChanged re-initialize the
                        // preview window with no target, or do nothing if there is no call yet.
                        this.VideoPreviewPseudoDevice = null;
                        // Stop video rendering by OnVideoWindowHWNDChanged. Nothing to do with the mediaCall.
                        OnVideoPreviewHWNDChanged(null, IntPtr.Zero);
                    }
                }
                // Detach requests never fall through to the attach logic below.
                return;
            }


            //Support pseudo devices and real devices
            if (pMediaDevice is MediaVideoSinkDeviceExImpl)
            {
                // A pseudo device carries only a window handle. It is accepted only on a main
                // video channel at the preview or sink attach point.
                MediaVideoSinkDeviceExImpl mediaSinkDeviceEx = (MediaVideoSinkDeviceExImpl)pMediaDevice;
                if (this.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO && AttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_PREVIEW)
                {
                    // Must unsubscribe before subscribing to the pseudo device because it is a singleton
                    // (i.e. preview and playback share the same class instance)
                    if (this.VideoPreviewPseudoDevice != null)
                        this.VideoPreviewPseudoDevice.OnVideoWindowHWNDChanged -= new MediaVideoSinkDeviceExImpl.OnVideoWindowHWNDChangedHandler(OnVideoPreviewHWNDChanged);

                    // The device and handler are replaced together. Attaching the same pseudo
                    // device again therefore leaves exactly one subscription of this handler.
                    this.VideoPreviewPseudoDevice = mediaSinkDeviceEx;
                    this.VideoPreviewPseudoDevice.OnVideoWindowHWNDChanged += new MediaVideoSinkDeviceExImpl.OnVideoWindowHWNDChangedHandler(OnVideoPreviewHWNDChanged);

                    // Call OnVideoPreviewHWNDChanged now in case VideoWindowHWND has been set before AttachDevice
                    OnVideoPreviewHWNDChanged(mediaSinkDeviceEx, mediaSinkDeviceEx.VideoWindowHWND);
                    // Returning here keeps a pseudo device from reaching the rejection and the
                    // real-device lookup below.
                    return;
                }
                else if (this.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO && AttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_SINK)
                {
                    // Must unsubscribe before subscribing to the pseudo device because it is a singleton
                    // (i.e. preview and playback share the same class instance)
                    if (this.VideoPlaybackPseudoDevice != null)
                        this.VideoPlaybackPseudoDevice.OnVideoWindowHWNDChanged -= new MediaVideoSinkDeviceExImpl.OnVideoWindowHWNDChangedHandler(OnVideoPlaybackHWNDChanged);

                    // Playback uses a separate field and handler from preview, so one pseudo
                    // device instance can feed both without the two rendering paths mixing.
                    this.VideoPlaybackPseudoDevice = mediaSinkDeviceEx;
                    this.VideoPlaybackPseudoDevice.OnVideoWindowHWNDChanged += new MediaVideoSinkDeviceExImpl.OnVideoWindowHWNDChangedHandler(OnVideoPlaybackHWNDChanged);

                    // Call OnVideoPlaybackHWNDChanged now in case VideoWindowHWND has been set before AttachDevice
                    OnVideoPlaybackHWNDChanged(mediaSinkDeviceEx, mediaSinkDeviceEx.VideoWindowHWND);
                    return;
                }

                // Any other media type or attach point for a pseudo device is refused, for example
                // an audio channel at the sink attach point.
                logger.Error("Reject video sink device assignment, media type = " + this.MediaType + ", attach point = " + AttachPoint);
                throw new COMException("", E_INVALIDARG);
            }
            else if (pMediaDevice is MediaDeviceExImpl)
            { 
                // Checked before the generic device path because a player device is handled as a
                // file source rather than looked up in the platform's device collection.
                if (pMediaDevice is MediaPlayerDeviceExImpl)
                {
                    logger.Debug("Attach MediaPlayerDeviceExImpl.");
                    
                    // Without a call this branch stores nothing, so a player device attached
                    // before SetMediaCall is not replayed later.
                    if (this.mediaCall != null)
                    {
                        logger.Debug("Set Audio MediaSource.");

                        object objDeviceInfo;
                        pMediaDevice.QueryProperty(MM_EX_DEVICE_PROPERTY.MM_EX_DEVICE_PROPERTY_INFO, out objDeviceInfo);

                        // A device without info data is ignored, and the call's current audio
                        // source stays as it was.
                        if (objDeviceInfo == null)
                        {
                            logger.Debug("MediaPlayerDeviceInfoExImpl == NULL");
                            return;
                        }

                        // Builds a media source from the file path through the engine, then
                        // applies it to the call in the success callback. Failures of
                        // SetAudioMediaSource are only logged, and the second delegate only logs
                        // method entry.
                        MediaPlaybackHelpers.GetMediaSource(((IMediaPlayerDeviceInfoEx)objDeviceInfo).FileSourcePath,
                            MediaPlatformExImpl.mediaEngine,
                            (MediaSource mediaSource) =>
                            {
                                mediaCall.SetAudioMediaSource(mediaSource,
                                    delegate(RmepObject caller) {},
                                    delegate(RmepObject caller, RmepError error, object errorInfo)
                                    {
                                        logger.Debug("Error SetAudioMediaSource()");
                                    });
                            },
                            delegate()
                            {
                                logger.MethodEnter();

                            });
                    }
                    return;
                }

                // The COM caller's object is matched back to the platform's own wrapper by
                // DeviceId. The collection's wrapper, not the caller's object, is the one cached
                // and later replayed.
                object deviceInfo;
                pMediaDevice.QueryProperty(MM_EX_DEVICE_PROPERTY.MM_EX_DEVICE_PROPERTY_INFO, out deviceInfo);

                var devices = (from device in mediaPlatform.deviceCollection.MediaObjects.OfType<MediaDeviceExImpl>()
                                   where device.MediaDeviceInfoEx.DeviceId == ((IMediaDeviceInfoEx)deviceInfo).DeviceId
                                   select device);

                // A device unknown to the platform's collection is logged and ignored rather than
                // rejected, so the caller gets no error.
                if (devices.Count() == 0)
                {
                    logger.Error("Device not found in the device collection, " + ((IMediaDeviceInfoEx)deviceInfo).Description);
                    return;
                }

                // When several collection entries share the DeviceId, the first one in enumeration
                // order wins.
                MediaDeviceExImpl mediaDeviceEx = devices.First();
                // The engine-level device model used by the call's SetPreferred methods and by the
                // device metrics update.
                var model = mediaDeviceEx.GetModelDevice();

                if (this.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO)
                {
                    if (AttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_MIC)
                    {
                        logger.Debug("Setting preferred audio capture device, " + model.Name);
                        if (this.mediaCall != null)
                        {
                            // With a call, the preference takes effect right away. Without one,
                            // only the field set below records it, and SetMediaCall applies it.
                            mediaCall.SetPreferredAudioCaptureDevice(model, null, null);
                        }
                        if (mediaPlatform.client.ceipClient != null)
                        {
                            // Metrics are updated only when the capture device actually changes,
                            // judged by display name. For example, reattaching the same microphone
                            // with an unchanged name sends no update. The second argument is true
                            // for capture devices and false for playback.
                            if (AudioCaptureDevice == null || 
                                AudioCaptureDevice.MediaDeviceInfoEx.DisplayName != mediaDeviceEx.MediaDeviceInfoEx.DisplayName)
                                mediaPlatform.client.ceipClient.UpdateDeviceMetrics(model, true);
                        }
                        // Stored even when there is no call, so SetMediaCall and QueryDevice can
                        // use it later.
                        this.AudioCaptureDevice = mediaDeviceEx;
                        return;
                    }
                    else if (AttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_SINK)
                    {
                        logger.Debug("Setting preferred audio playback device, " + model.Name);
                        if (this.mediaCall != null) 
                        { 
                            mediaCall.SetPreferredAudioPlaybackDevice(model, null, null);
                        }
                        if (mediaPlatform.client.ceipClient != null)
                        {
                            // Same change check as for capture, compared against the previous
                            // render device.
                            if (AudioRenderDevice == null ||
                                AudioRenderDevice.MediaDeviceInfoEx.DisplayName != mediaDeviceEx.MediaDeviceInfoEx.DisplayName)
                                mediaPlatform.client.ceipClient.UpdateDeviceMetrics(model, false);
                        }
                        this.AudioRenderDevice = mediaDeviceEx;
                        return;
                    }
                }
                else if (this.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO)
                {
                    if (AttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_CAMERA)
                    {
                        logger.Debug("Setting preferred video capture device, " + model.Name);
                        if (this.mediaCall != null) 
                        { 
                            // Only the camera attach point is handled here. Real devices at the
                            // preview or sink attach points of a video channel fall through and
                            // are ignored.
                            mediaCall.SetPreferredVideoCaptureDevice(model, null, null);
                        }
                        if (mediaPlatform.client.ceipClient != null)
                        {
                            if (VideoCaptureDevice == null ||
                                VideoCaptureDevice.MediaDeviceInfoEx.DisplayName != mediaDeviceEx.MediaDeviceInfoEx.DisplayName)
                                mediaPlatform.client.ceipClient.UpdateDeviceMetrics(model, true);
                        }
                        // Unlike the audio branches there is no return here, but nothing follows
                        // the if-chain, so the effect is the same.
                        this.VideoCaptureDevice = mediaDeviceEx;
                    }
                }
            }
            else
            {
                // Reached only for device objects that are neither a video sink pseudo device nor
                // a MediaDeviceExImpl, since null was handled at the top.
                logger.Error("Reject device assignment, media type = " + this.MediaType + ", attach point = " + AttachPoint + ", device object type = " + (pMediaDevice != null ? pMediaDevice.GetType().Name : "null"));
                throw new COMException("", E_INVALIDARG);
            }
        }

        // Note: device parameter is null for video preview, but valid for video playback
        private void OnVideoPlaybackHWNDChanged(MediaVideoSinkDeviceExImpl device, IntPtr videoWindowHWND)
        {
            // Handle changes that arrive before the call exists are dropped here. SetMediaCall
            // later reads the pseudo device's current handle and calls this method again, so the
            // latest handle is still applied.
            if (this.mediaCall == null) // videoPlaybackWindow is not ready
            {
                logger.Debug("No call yet, will initialize playback window tracking later");
                return; // playback window will track calls and change for this call later
            }

            if (videoWindowHWND == IntPtr.Zero)
                logger.Debug("Stop video rendering for call ID = " + this.mediaCall.CallID);
            else
                logger.Debug("Set video rendering for call ID = " + this.mediaCall.CallID + " to HWND = " + videoWindowHWND.ToString());

            // The window object is created once per channel and reused, and the same Initialize
            // call handles both a new handle and a zero handle.
            if (this.videoPlaybackWindow == null)
                this.videoPlaybackWindow = new RemotePlaybackWindow();

            // Stop rendering in the previous video window, and restart rendering in the new video window
            videoPlaybackWindow.Initialize(mediaCall, videoWindowHWND, mediaPlatform.client);
        }

        // Note: device parameter is null for video preview
        private void OnVideoPreviewHWNDChanged(MediaVideoSinkDeviceExImpl device, IntPtr videoWindowHWND)
        {
            // Same deferral rule as for playback. SetMediaCall replays the preview handle when one
            // is set.
            if (this.mediaCall == null) // videoPreviewWindow is not ready
            {
                logger.Debug("No call yet, will initialize preview window tracking later");
                return; // preview window will track calls and change for this call later
            }

            if (videoWindowHWND == IntPtr.Zero)
                logger.Debug("Stop preview video rendering for call ID = " + this.mediaCall.CallID);
            else
                logger.Debug("Set preview video rendering for call ID = " + this.mediaCall.CallID + " to HWND = " + videoWindowHWND.ToString());

            // A separate window object from playback, so preview and remote video can render to
            // different handles.
            if (this.videoPreviewWindow == null)
                this.videoPreviewWindow = new RemotePreviewWindow();

            // Stop rendering in the previous video window, and restart rendering in the new video window
            videoPreviewWindow.Initialize(mediaCall, videoWindowHWND, mediaPlatform.client);
        }

        /// <summary>
        /// Returns the same instance on every call, creating it on first use.
        /// SetConnectivityCheckFailed writes into this shared object.
        /// </summary>
        public void GetDiagnosticData(out IMediaDiagnosticDataEx ppDiagnosticData)
        {
            logger.MethodEnter();

            //Create MediaDiagnosticDataExImpl if not yet
            if (mediaDiagnosticData == null)
            {
                mediaDiagnosticData = new MediaDiagnosticDataExImpl();
            }

            //Set output param
            ppDiagnosticData = mediaDiagnosticData;
        }

        /// <summary>
        /// Returns null without raising an error, so callers get an empty result rather than a
        /// failure.
        /// </summary>
        public void GetMetricsDataPoints(out object MetricsDataPoints)
        {
            logger.MethodNotImplemented();
            MetricsDataPoints = null;
        }

        /// <summary>
        /// The QoE media line comes from the call, so this method relies on SetMediaCall having
        /// run. An older remote endpoint is reported as an invalid argument.
        /// </summary>
        public void GetQoeXmlMediaLine(out string pbstrQoeXmlMediaLine)
        {
            logger.MethodEnter();

            if (!mediaPlatform.client.IsRemoteVersionThunderballOrLater())
            {
                logger.Debug("QOE data not available because the endpoint is running an older version of RTME");
                throw new COMException("", E_INVALIDARG);
            }

            if (this.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO)
            {
                pbstrQoeXmlMediaLine = mediaCall.QoeXmlAudioMediaLine;
            }
            else if (this.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO)
            {
                pbstrQoeXmlMediaLine = mediaCall.QoeXmlVideoMediaLine;
            }
            else
            {
                // Media types other than audio and main video have no QoE line and get an empty
                // string instead of an error.
                pbstrQoeXmlMediaLine = "";
            }
        }

        /// <summary>
        /// Reports the cached devices rather than querying the call. Any unmatched media type or
        /// attach point leaves the output null.
        /// </summary>
        public void QueryDevice(MM_EX_ATTACH_POINT AttachPoint, out IMediaDeviceEx ppMediaDevice)
        {
            logger.MethodEnter();

            ppMediaDevice = null;

            if (this.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO)
            {
                if (AttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_MIC)
                {
                    // A real capture device takes priority over a media source. For example, with
                    // both set, the microphone device is returned.
                    if (AudioCaptureDevice != null)
                        ppMediaDevice = AudioCaptureDevice;
                    else
                        ppMediaDevice = AudioMediaSource;
                }
                else if (AttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_SINK)
                {
                    ppMediaDevice = AudioRenderDevice;
                }
            }
            else if (this.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO)
            {
                if (AttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_CAMERA)
                {
                    ppMediaDevice = VideoCaptureDevice;
                }
                else if (AttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_PREVIEW)
                {
                    ppMediaDevice = VideoPreviewPseudoDevice;
                }
                else if (AttachPoint == MM_EX_ATTACH_POINT.MM_EX_AP_SINK)
                {
                    ppMediaDevice = VideoPlaybackPseudoDevice;
                }
            }
        }

        /// <summary>
        /// Reads come from cached fields only, not from the engine. Property IDs that are not
        /// handled raise E_NOTIMPL.
        /// </summary>
        public void QueryProperty(MM_EX_CHANNEL_PROPERTY enPropertyId, MM_EX_MEDIA_DIRECTION enDirection, out object pvPropertyValue)
        {
            switch (enPropertyId)
            {
                case MM_EX_CHANNEL_PROPERTY.MM_EX_CHANNEL_PROPERTY_INFO:
                    // The channel itself acts as its info object through the inherited info
                    // implementation.
                    pvPropertyValue = this;
                    return;

                case MM_EX_CHANNEL_PROPERTY.MM_EX_CHANNEL_PROPERTY_STREAM_PAUSED:
                    // Starts as null so that combinations with no mute flag, such as video render,
                    // report null rather than false.
                    pvPropertyValue = null;

                    if (this.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO)
                    {
                        if (enDirection == MM_EX_MEDIA_DIRECTION.MM_EX_MD_CAPTURE)
                        {
                            // Reports the last value the engine confirmed. While a mute request is
                            // still pending, the old value is returned.
                            pvPropertyValue = muteAudioCapture;
                        }
                        else if (enDirection == MM_EX_MEDIA_DIRECTION.MM_EX_MD_RENDER)
                        {
                            pvPropertyValue = muteAudioPlayback;
                        }
                    }
                    else if (this.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO)
                    {
                        if (enDirection == MM_EX_MEDIA_DIRECTION.MM_EX_MD_CAPTURE)
                        {
                            pvPropertyValue = muteVideoCapture;
                        }
                    }

                    String valString = (pvPropertyValue == null) ? "null" : pvPropertyValue.ToString();
                    logger.Debug("Query property MM_EX_CHANNEL_PROPERTY_STREAM_PAUSED, MediaType: " + MediaType.ToString() + ", Direction: " + enDirection.ToString() + ", value: " + valString);
                    return;

                case MM_EX_CHANNEL_PROPERTY.MM_EX_CHANNEL_PROPERTY_VIDEO_SUBSCRIPTION_MODE:
                    pvPropertyValue = videoSubscriptionMode;
                    return;

                case MM_EX_CHANNEL_PROPERTY.MM_EX_CHANNEL_PROPERTY_VIDEO_SOURCE_ID:
                    // The engine-reported source is returned rather than the configured one. For
                    // example, right after setting source 7 this still returns the previous source
                    // until the engine confirms 7.
                    pvPropertyValue = actualVideoSourceId;
                    return;

                default:
                    pvPropertyValue = null;
                    throw new COMException("", unchecked((int)0x80004001)); // E_NOTIMPL
            }
        }

        public void SendDtmfTone(MM_EX_DTMF_TONE DtmfTone)
        {
            if (this.mediaCall != null)
            {
                // Depends on MM_EX_DTMF_TONE and DTMFDigit sharing numeric values, because the
                // enum is cast straight across.
                mediaCall.SendDTMFTone((DTMFDigit)DtmfTone, null, null);
            }
            else
            {
                // Without a call the tone is logged and dropped, and the caller gets no error.
                logger.Error("Cannot send DTMF tone, MediaCall is null");
            }
        }

        public void SetFileSink(UInt32 mediaDirections, IMediaFileSinkEx MediaFileSink)
        {
            // Accepts any arguments and does nothing beyond logging.
            logger.MethodNotImplemented();
            return;
        }

        /// <summary>
        /// Applies a channel property. Audio mute is asynchronous and always answers E_MM_PENDING
        /// when a change is requested; video mute is applied at once and reverted on failure. The
        /// two video subscription properties store their value and schedule a debounced engine
        /// update.
        /// </summary>
        public void SetProperty(MM_EX_CHANNEL_PROPERTY enPropertyId,
            MM_EX_MEDIA_DIRECTION enDirection,
            object vPropertyValue,
            IMediaOperationContextEx pOperationContext = null)
        {
            // vPropertyValue is converted to text here before the property ID is checked.
            logger.Debug("MediaChannelEx:SetProperty  " + enPropertyId.ToString() + ":" + vPropertyValue.ToString() + ", Channel: " + this.MediaType.ToString() + ", Direction: " + enDirection.ToString());

            switch (enPropertyId)
            {
                case MM_EX_CHANNEL_PROPERTY.MM_EX_CHANNEL_PROPERTY_STREAM_PAUSED:
                    // wait until the call is fully connected before handling mute
                    if (mediaCall == null)
                        return;

                    if (this.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO)
                    {
                        if (enDirection == MM_EX_MEDIA_DIRECTION.MM_EX_MD_CAPTURE)
                        {
                            // A request that matches the confirmed state returns normally with no
                            // engine call and no event. Only a real change goes to the engine.
                            if ((bool)vPropertyValue != muteAudioCapture)
                            {
                                // On success the OnSetProperty event reports code 0 and then the
                                // cached flag is updated. On failure the event reports
                                // E_MM_INVALIDSTATE and the flag stays unchanged. Example: with
                                // the flag false, setting true throws E_MM_PENDING now and later
                                // raises OnSetProperty with code 0, after which the flag reads
                                // true.
                                mediaCall.SetMuteAudioCapture((bool)vPropertyValue,
                                    delegate(RmepObject caller)
                                    {
                                        if (this.OnSetProperty != null)
                                        {
                                            this.OnSetProperty(this, enPropertyId, enDirection, vPropertyValue, 0, pOperationContext);
                                        }
                                        muteAudioCapture = (bool)vPropertyValue;
                                    },
                                    delegate(RmepObject d, RmepError error, object errorInfo)
                                    {
                                        if (this.OnSetProperty != null)
                                        {
                                            this.OnSetProperty(this, enPropertyId, enDirection, vPropertyValue, COMErrorCodes.E_MM_INVALIDSTATE, pOperationContext);
                                        }
                                    });
                                // Always throw an exception so the endpoint doesn't mute a channel evn if MediaEngine fails
                                // to do so.
                                throw new COMException("", COMErrorCodes.E_MM_PENDING);
                            }
                        }
                        else if (enDirection == MM_EX_MEDIA_DIRECTION.MM_EX_MD_RENDER)
                        {
                            if ((bool)vPropertyValue != muteAudioPlayback)
                            {
                                // Same pending-then-callback sequence as capture, applied to the
                                // audio playback flag.
                                mediaCall.SetMuteAudioPlayback((bool)vPropertyValue,
                                    delegate(RmepObject caller)
                                    {
                                        if (this.OnSetProperty != null)
                                        {
                                            this.OnSetProperty(this, enPropertyId, enDirection, vPropertyValue, 0, pOperationContext);
                                        }
                                        muteAudioPlayback = (bool)vPropertyValue;
                                    },
                                    delegate(RmepObject d, RmepError error, object errorInfo)
                                    {
                                        if (this.OnSetProperty != null)
                                        {
                                            this.OnSetProperty(this, enPropertyId, enDirection, vPropertyValue, COMErrorCodes.E_MM_INVALIDSTATE, pOperationContext);
                                        }
                                    });
                                // Always throw an exception so the endpoint doesn't mute a channel evn if MediaEngine fails
                                // to do so.
                                throw new COMException("", COMErrorCodes.E_MM_PENDING);
                            }
                        }
                    }
                    else if (this.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO)
                    {
                        if (enDirection == MM_EX_MEDIA_DIRECTION.MM_EX_MD_CAPTURE)
                        {
                            if ((bool)vPropertyValue != muteVideoCapture)
                            {
                                // The previous value is captured for the failure callback, which
                                // may run after later changes.
                                bool prevValue = muteVideoCapture;
                                mediaCall.SetMuteVideoCapture((bool)vPropertyValue,
                                    null,
                                    delegate(RmepObject d, RmepError error, object errorInfo)
                                    {
                                        // Set the value back to the old (revert back for operation failure). This is important for hold/unhold.
                                        muteVideoCapture = prevValue;
                                    });
                                // Set without waiting for the engine, so QueryProperty reports the
                                // new value at once. No OnSetProperty event is raised for video
                                // mute.
                                muteVideoCapture = (bool)vPropertyValue;
                            }
                        }
                    }
                    break;

                case MM_EX_CHANNEL_PROPERTY.MM_EX_CHANNEL_PROPERTY_VIDEO_SUBSCRIPTION_MODE:
                    // This property is valid for video render only
                    if (this.MediaType != MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO || enDirection != MM_EX_MEDIA_DIRECTION.MM_EX_MD_RENDER)
                    {
                        logger.Error("Subscription mode supported for video render only");
                        throw new COMException("", E_INVALIDARG);
                    }

                    if (!mediaPlatform.client.IsRemoteVersionThunderballOrLater())
                    {
                        logger.Debug("Subscription mode not available now because the endpoint is running an older version of RTME");
                        throw new COMException("", E_INVALIDARG);
                    }

                    try
                    {
                        // The value must be a boxed uint. Any exception inside this try, including
                        // a failed cast, is logged by the catch below and not returned to the
                        // caller.
                        MM_EX_VIDEO_SUBSCRIPTION_MODE mode = (MM_EX_VIDEO_SUBSCRIPTION_MODE)(uint)vPropertyValue;

                        if (mode == MM_EX_VIDEO_SUBSCRIPTION_MODE.MM_EX_VSM_AUTO)
                        {
                            logger.Error("Automatic subscription mode not supported");
                            throw new COMException("", E_INVALIDARG);
                        }

                        // Stored even when there is no call. UpdateVideoSubscription then returns
                        // early, and SetMediaCall sends the mode later on a newer remote endpoint.
                        videoSubscriptionMode = mode;
                        UpdateVideoSubscription();
                    }
                    catch (Exception e)
                    {
                        logger.Error("Invalid argument", e);
                    }
                    break;

                case MM_EX_CHANNEL_PROPERTY.MM_EX_CHANNEL_PROPERTY_VIDEO_SOURCE_ID:
                    // This property is valid for video render only
                    if (this.MediaType != MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO || enDirection != MM_EX_MEDIA_DIRECTION.MM_EX_MD_RENDER)
                    {
                        logger.Error("Video source ID supported for video render only");
                        throw new COMException("", E_INVALIDARG);
                    }

                    if (!mediaPlatform.client.IsRemoteVersionThunderballOrLater())
                    {
                        logger.Debug("Subscription mode not available now because the endpoint is running an older version of RTME");
                        throw new COMException("", E_INVALIDARG);
                    }

                    try
                    {
                        // A boxed uint is required here as well. Other value types fail the cast
                        // and end up in the catch below.
                        uint sourceId = (uint)vPropertyValue;

                        if (sourceId == MM_EX_SOURCE_ANY)
                        {
                            logger.Error("ANY source for subscription mode not supported");
                            throw new COMException("", E_INVALIDARG);
                        }

                        if (sourceId == MM_EX_SOURCE_NONE)
                            logger.Debug("Configure subscription source to NONE");
                        else
                            logger.Debug("Configure subscription source to: " + sourceId);

                        // Internal listeners hear about the requested source before it is stored
                        // or sent to the engine.
                        if (OnSubscriptionSourceChanged != null)
                            OnSubscriptionSourceChanged(this, sourceId);

                        // Only the configured ID changes here. actualVideoSourceId stays as it is
                        // until the engine reports the new subscription.
                        configuredVideoSourceId = sourceId;
                        UpdateVideoSubscription();
                    }
                    catch (Exception e)
                    {
                        logger.Error("Invalid argument", e);
                    }
                    break;

                default:
                    // Property IDs other than stream paused and the two video subscription
                    // properties are rejected.
                    throw new COMException("", unchecked((int)0x80004001)); // E_NOTIMPL
            }
        }

        #region Event definition
        /// <summary>
        /// COM events raised to subscribers of the source interface. Of these, this class raises
        /// MediaChanged, OnSetProperty, SourceDescriptionChanged, ContributingSourcesChanged and
        /// VideoSubscriptionChanged.
        /// </summary>
        public event _IMediaChannelEventsEx_ConnectivityCheckCompletedEventHandler ConnectivityCheckCompleted;
        public event _IMediaChannelEventsEx_ContributingSourcesChangedEventHandler ContributingSourcesChanged;
        public event _IMediaChannelEventsEx_DeviceChangedEventHandler DeviceChanged;
        public event _IMediaChannelEventsEx_DeviceIntensityChangedEventHandler DeviceIntensityChanged;
        public event _IMediaChannelEventsEx_FileSinkSsrcChangedEventHandler FileSinkSsrcChanged;
        public event _IMediaChannelEventsEx_FileSinkStateChangedEventHandler FileSinkStateChanged;
        public event _IMediaChannelEventsEx_MediaChangedEventHandler MediaChanged;
        public event _IMediaChannelEventsEx_OnSetPropertyEventHandler OnSetProperty;
        public event _IMediaChannelEventsEx_QualityChangedEventHandler QualityChanged;
        public event _IMediaChannelEventsEx_ReceiveVideoSizeChangedEventHandler ReceiveVideoSizeChanged;
        public event _IMediaChannelEventsEx_SourceDescriptionChangedEventHandler SourceDescriptionChanged;
        public event _IMediaChannelEventsEx_StateChangedEventHandler StateChanged;
        public event _IMediaChannelEventsEx_VideoSubscriptionChangedEventHandler VideoSubscriptionChanged;
        public event _IMediaChannelEventsEx_VideoSubscriptionRequestedEventHandler VideoSubscriptionRequested;
        #endregion

        #region Internal Event
        /// <summary>
        /// Internal counterparts used inside the connector. They carry the channel, the raw IDs
        /// and, for contributing sources, whether the update listed SSRCs rather than CSRCs.
        /// </summary>
        internal event SourceDescriptionChangedEventHandler OnSourceDescriptionChanged;
        internal event ContributingSourcesChangedEventHandler OnContributingSourcesChanged;

        /// <summary>
        /// Raised from SetProperty when a video source ID is configured, before it is applied.
        /// </summary>
        internal event SubscriptionSourceChangedEventHandler OnSubscriptionSourceChanged;
        #endregion

        /// <summary>
        /// Raises MediaChanged twice, once for capture and once for render, with events derived
        /// from the inherited MediaConfig. An explicit STREAM_STOPPED stops both directions.
        /// Example: a receive-only config with the default ACTIVE event gives capture STOPPED and
        /// render ACTIVE.
        /// </summary>
        internal void InvokeMediaChanged(MM_EX_MEDIA_EVENT mediaEvent = MM_EX_MEDIA_EVENT.MM_EX_ME_STREAM_ACTIVE,
            MM_EX_MEDIA_EVENT_CAUSE cause = MM_EX_MEDIA_EVENT_CAUSE.MM_EX_ME_CAUSE_UNKNOWN)
        {
            logger.MethodEnter();

            MM_EX_MEDIA_EVENT captureEvent = mediaEvent;
            MM_EX_MEDIA_EVENT renderEvent = mediaEvent;

            // Allow the mediaEvent parameter to override the logic when it is specified
            if (mediaEvent != MM_EX_MEDIA_EVENT.MM_EX_ME_STREAM_STOPPED)
            {
                // Bidirectional forces both directions to ACTIVE even if another non-stopped event
                // was passed in. A config other than the three listed keeps the passed-in event
                // for both directions.
                if (MediaConfig == MM_EX_MEDIA_CONFIG.MM_EX_MC_BIDIRECTIONAL)
                {
                    captureEvent = renderEvent = MM_EX_MEDIA_EVENT.MM_EX_ME_STREAM_ACTIVE;
                }
                else if (MediaConfig == MM_EX_MEDIA_CONFIG.MM_EX_MC_RECEIVE_FROM_PEER)
                {
                    captureEvent = MM_EX_MEDIA_EVENT.MM_EX_ME_STREAM_STOPPED;
                }
                else if (MediaConfig == MM_EX_MEDIA_CONFIG.MM_EX_MC_SEND_TO_PEER)
                {
                    renderEvent = MM_EX_MEDIA_EVENT.MM_EX_ME_STREAM_STOPPED;
                }
            }

            // Both directions are raised only when there is a subscriber, capture before render.
            if (MediaChanged != null)
            {
                logger.Debug("Raise MediaChanged event, Type: " + MediaType.ToString() + "Direction: " + MM_EX_MEDIA_DIRECTION.MM_EX_MD_CAPTURE.ToString() + ", Event:" + captureEvent.ToString() + ", Cause:" + cause.ToString());
                MediaChanged(this, MM_EX_MEDIA_DIRECTION.MM_EX_MD_CAPTURE, captureEvent, cause);
                logger.Debug("Raise MediaChanged event, Type: " + MediaType.ToString() + "Direction: " + MM_EX_MEDIA_DIRECTION.MM_EX_MD_RENDER.ToString() + ", Event:" + renderEvent.ToString() + ", Cause:" + cause.ToString());
                MediaChanged(this, MM_EX_MEDIA_DIRECTION.MM_EX_MD_RENDER, renderEvent, cause);
            }
        }

        /// <summary>
        /// Installs the call and replays everything cached before it existed: preferred devices,
        /// window handles and engine event subscriptions. A null call only clears the field.
        /// </summary>
        internal void SetMediaCall(ref MediaCall mCall)
        {
            mediaCall = mCall;

            if (mediaCall != null)
            {
                if (AudioCaptureDevice != null)
                {
                    // Replays the preferences recorded by AttachDevice while no call existed. Each
                    // cached wrapper is turned back into its engine model.
                    mediaCall.SetPreferredAudioCaptureDevice(AudioCaptureDevice.GetModelDevice(), null, null);
                }
                if (AudioRenderDevice != null)
                {
                    mediaCall.SetPreferredAudioPlaybackDevice(AudioRenderDevice.GetModelDevice(), null, null);
                }
                if (VideoCaptureDevice != null)
                {
                    mediaCall.SetPreferredVideoCaptureDevice(VideoCaptureDevice.GetModelDevice(), null, null);
                }

                // Call OnVideoPlaybackHWNDChanged now in case VideoWindowHWND has been set before call is set
                if (VideoPlaybackPseudoDevice != null && VideoPlaybackPseudoDevice.VideoWindowHWND != IntPtr.Zero)
                    OnVideoPlaybackHWNDChanged(VideoPlaybackPseudoDevice, VideoPlaybackPseudoDevice.VideoWindowHWND);

                // Call OnVideoPreviewHWNDChanged now in case VideoWindowHWND has been set before call is set
                if (VideoPreviewPseudoDevice != null && VideoPreviewPseudoDevice.VideoWindowHWND != IntPtr.Zero)
                    OnVideoPreviewHWNDChanged(VideoPreviewPseudoDevice, VideoPreviewPseudoDevice.VideoWindowHWND);

                // Audio channels listen only for audio source-description and contributing-source
                // callbacks.
                if (MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO)
                {
                    mediaCall.OnAudioSourceDescriptionChanged += new MediaCall.OnAudioSourceDescriptionChangedHandler(mediaCall_OnAudioSourceDescriptionChanged);
                    mediaCall.OnAudioContributingSourcesChanged += new MediaCall.OnAudioContributingSourcesChangedHandler(mediaCall_AudioContributingSourcesChanged);
                }

                // Main, panoramic and application sharing video channels all receive video source
                // callbacks. Only the subscription logic below depends on the remote endpoint
                // version.
                if (MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO ||
                    MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_PANOVIDEO ||
                    MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_APPLICATION_SHARING_VIDEO)
                {
                    mediaCall.OnVideoSourceDescriptionChanged += new MediaCall.OnVideoSourceDescriptionChangedHandler(mediaCall_OnVideoSourceDescriptionChanged);
                    mediaCall.OnVideoContributingSourcesChanged += new MediaCall.OnVideoContributingSourcesChangedHandler(mediaCall_VideoContributingSourcesChanged);

                    if (mediaPlatform.client.IsRemoteVersionThunderballOrLater())
                    {
                        mediaCall.OnVideoSubscriptionChanged += new MediaCall.OnVideoSubscriptionChangedHandler(mediaCall_OnVideoSubscriptionChanged);
                        // Pushes the subscription state configured before the call existed, now
                        // that mediaCall is set.
                        UpdateVideoSubscription();
                    }
                }
            }
        }

        /// <summary>
        /// Shares the lazily created diagnostics object with GetDiagnosticData, so the flag is kept
        /// whichever method runs first.
        /// </summary>
        internal void SetConnectivityCheckFailed(bool flag)
        {
            if (mediaDiagnosticData == null)
            {
                mediaDiagnosticData = new MediaDiagnosticDataExImpl();
            }
            mediaDiagnosticData.SetConnectivityCheckFailed(flag);
        }

        /// <summary>
        /// The audio and video callbacks share one converter, so both media kinds raise the same
        /// events.
        /// </summary>
        private void mediaCall_OnAudioSourceDescriptionChanged(MediaCall caller, int msi, string sourceDescription, string timeStamp)
        {
            _OnSourceDescriptionChanged(caller, msi, sourceDescription, timeStamp);
        }

        private void mediaCall_OnVideoSourceDescriptionChanged(MediaCall caller, int msi, string sourceDescription, string timeStamp)
        {
            _OnSourceDescriptionChanged(caller, msi, sourceDescription, timeStamp);
        }

        /// <summary>
        /// Converts the engine's text timestamp, read as seconds after 1970-01-01, into a FILETIME
        /// for the COM event. Example: "60" becomes 1970-01-01 00:01:00. A null or non-numeric
        /// stamp falls back to the current local time.
        /// </summary>
        private void _OnSourceDescriptionChanged(MediaCall caller, int msi, string sourceDescription, string timeStamp)
        {
            if (SourceDescriptionChanged != null)
            {
                DateTime windowsTimeStamp = DateTime.Now;
                ulong rmepTimeStamp = 0;

                if ((timeStamp != null) &&
                    (ulong.TryParse(timeStamp, out rmepTimeStamp)))
                {
                    windowsTimeStamp = new DateTime(1970, 1, 1);
                    // Seconds that would overflow DateTime leave the value at the 1970 base rather
                    // than throwing.
                    if (rmepTimeStamp < (DateTime.MaxValue - windowsTimeStamp).TotalSeconds)
                        windowsTimeStamp = windowsTimeStamp.AddSeconds(rmepTimeStamp);
                }

                if (this.SourceDescriptionChanged != null)
                    SourceDescriptionChanged(this, (uint)msi, sourceDescription, (ulong)windowsTimeStamp.ToFileTimeUtc());

                if (this.OnSourceDescriptionChanged != null)
                    OnSourceDescriptionChanged(this, (uint)msi, sourceDescription);
            }
        }

        private void mediaCall_AudioContributingSourcesChanged(MediaCall caller, string csrcs, string timeStamp)
        {
            _ContributingSourcesChanged(caller, csrcs, timeStamp);
        }
        private void mediaCall_VideoContributingSourcesChanged(MediaCall caller, string csrcs, string timeStamp)
        {
            _ContributingSourcesChanged(caller, csrcs, timeStamp);
        }
        /// <summary>
        /// Parses a comma-separated list of source IDs, optionally prefixed "csrc:" or "ssrc:",
        /// into a collection. Example: "ssrc:5,9" yields 5 and 9 and marks the update as SSRC.
        /// Items that are not numbers are skipped.
        /// </summary>
        private void _ContributingSourcesChanged(MediaCall caller, string csrcs, string timeStamp)
        {
            // Nothing is parsed or raised, even for internal listeners, unless the public COM
            // event has a subscriber.
            if (this.ContributingSourcesChanged != null)
            {
                bool ssrcsUpdate = false;
                if (csrcs.StartsWith("csrc:"))
                {
                    csrcs = csrcs.Replace("csrc:", "");
                }
                else if (csrcs.StartsWith("ssrc:"))
                {
                    csrcs = csrcs.Replace("ssrc:", "");
                    ssrcsUpdate = true;
                }
                string[] list = csrcs.Split(','); // delimeter is comma (defined in SDP standard)
                MediaCollectionExImpl collection = new MediaCollectionExImpl();

                foreach (string item in list)
                {
                    UInt64 ssrc;
                    if (UInt64.TryParse(item, out ssrc))
                    {
                        collection.AddToCollection(ssrc);
                    }
                }

                DateTime windowsTimeStamp = DateTime.Now;
                UInt64 rmepTimeStamp = 0;
                if ((timeStamp != null) &&
                    (UInt64.TryParse(timeStamp, out rmepTimeStamp)))
                {
                    windowsTimeStamp = new DateTime(1970, 1, 1);
                    if (rmepTimeStamp < (DateTime.MaxValue - windowsTimeStamp).TotalSeconds)
                        windowsTimeStamp = windowsTimeStamp.AddSeconds(rmepTimeStamp);
                }

                try
                {
                    // Convert DateTime to FileTime
                    if (this.ContributingSourcesChanged != null && !ssrcsUpdate)
                        ContributingSourcesChanged(this, collection, (ulong)windowsTimeStamp.ToFileTimeUtc());
                    if (this.OnContributingSourcesChanged != null)
                        OnContributingSourcesChanged(this, collection, ssrcsUpdate);
                }
                catch (Exception e)
                {
                    // Subscriber exceptions are logged so they do not propagate back into the
                    // engine callback.
                    logger.Error("Exception during ContributingSourcesChanged: " + e);
                }
            }
            else
            {
                logger.Debug("ContributingSourcesChanged is NULL!!!");
            }
        }

        /// <summary>
        /// Pending one-shot timer for the debounced subscription update. It is replaced each time
        /// UpdateVideoSubscription runs.
        /// </summary>
        private DispatcherTimer updateSubscriptionTimer = null;
        /// <summary>
        /// Sends the current subscription mode and configured source to the engine 200 ms after the
        /// most recent request. Any earlier pending timer is stopped first, so a mode change
        /// followed quickly by a source change produces one engine call carrying both new values.
        /// </summary>
        internal void UpdateVideoSubscription()
        {
            if (this.mediaCall == null)
            {
                logger.Debug("No media call, video subcription info will be updated later");
                return;
            }

            // Discarding the old timer cancels its tick, so only the latest request reaches the
            // engine.
            if (updateSubscriptionTimer != null)
            {
                updateSubscriptionTimer.Stop();
                updateSubscriptionTimer = null;
            }

            updateSubscriptionTimer = CallDispatcher.Default.CreateTimer(new TimeSpan(0, 0, 0, 0, 200));
            updateSubscriptionTimer.Tick += delegate(Object source, EventArgs args) 
            {
                try 
                { 
                    // Reads the fields when the timer fires, not when it was scheduled. The uint
                    // source ID is cast to int, so in the default unchecked context NONE is sent
                    // as -1, and the reverse cast in mediaCall_OnVideoSubscriptionChanged turns -1
                    // back into NONE.
                    mediaCall.SetVideoSubscriptionMode(
                        0, // default video channel
                        (DVVideoSubcriptionMode)videoSubscriptionMode, 
                        (int)configuredVideoSourceId,
                        null, 
                        null); 
                    // When the engine's last reported source already equals the requested one, the
                    // change event is raised here with that ID. Otherwise it waits for the engine
                    // to report.
                    if (configuredVideoSourceId == actualVideoSourceId)
                    {
                        logger.Debug("Confirm the same video source ID was configured and subscribed " + configuredVideoSourceId);
                        fireVideoSubscriptionChanged();
                    }
                } 
                catch (Exception e) 
                { 
                    logger.Error(e); 
                }

                // Stop the timer so we only execute once
                updateSubscriptionTimer.Stop();
            };
            updateSubscriptionTimer.Start();
        }

        /// <summary>
        /// Always reports the engine-confirmed source for the render direction, never the
        /// configured one, and passes a fixed final argument of 1.
        /// </summary>
        internal void fireVideoSubscriptionChanged()
        {
            if (VideoSubscriptionChanged != null)
            {
                logger.Debug("Raising VideoSubscriptionChanged event, actual source ID is " + ((actualVideoSourceId == MM_EX_SOURCE_NONE) ? "NONE" : actualVideoSourceId.ToString()));
                VideoSubscriptionChanged(
                    this, 
                    MM_EX_MEDIA_DIRECTION.MM_EX_MD_RENDER, 
                    actualVideoSourceId,
                    1);
            }
        }

        /// <summary>
        /// Records the source the engine actually subscribed and forwards it to COM subscribers.
        /// </summary>
        private void mediaCall_OnVideoSubscriptionChanged(MediaCall caller, int videoChannel, DVVideoSubcriptionMode videoSubscriptionMode, int videoSourceId)
        {
            // Only report changes for the primary video channel
            if (videoChannel != 0 || videoSubscriptionMode == DVVideoSubcriptionMode.DVVSM_Auto)
            {
                logger.Debug("Subscription change will not be propagated to SfB.");
                return;
            }

            // The int from the engine is cast back to uint, so -1 becomes MM_EX_SOURCE_NONE.
            actualVideoSourceId = (uint)videoSourceId;

            fireVideoSubscriptionChanged();
        }
    }
}
