/*
 * Plays a feedback sound from a file on a given list of model devices and exposes a
 * playback-completed event to COM. Play first resolves the file to a media source, then builds a
 * playback on the devices, and each step reports through success and error callbacks. Only after
 * both steps succeed is the playback set to loop as asked and started. Shutdown can arrive before
 * a playback exists, so it sets a pending flag that each callback checks. A static set tracks
 * instances until DoShutdown removes them, and logs them all when it grows past 16.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using MediaEngine.Model;
using MediaEngine.Utils;
using SFB.MediaManagerEx;
using MediaEngine.Logging;

namespace SFBConnector
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(_IMediaSoundPlaybackEventsEx))]
    class MediaSoundPlaybackExImpl : IMediaSoundPlaybackEx, _IMediaSoundPlaybackEventsEx_Event
    {
        /// <summary>
        /// The standard COM not-implemented HRESULT, thrown by PlaybackRate and Position.
        /// </summary>
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        private static Logger logger = new Logger(typeof(MediaSoundPlaybackExImpl));

        private MM_EX_FEEDBACK_SOUND feedbackSound;
        private string filename;
        private bool isLoop;
        private bool isAutoShutdown;
        /// <summary>
        /// Set by Shutdown when no playback exists yet. The Play callbacks check it and finish the
        /// shutdown when they run.
        /// </summary>
        private bool isShutdownPending;
        /// <summary>
        /// Shared by all instances. The ids only tag log lines, and nothing here checks them for
        /// uniqueness.
        /// </summary>
        static private Random idGenerator = new Random();
        private int instanceId;
        /// <summary>
        /// The current playback, stored by the Play success callback and null until then. Pause,
        /// Stop and Shutdown act on it only when it is present.
        /// </summary>
        private MediaPlayback mediaPlayback;
        List<Device> devices;

        /// <summary>
        /// Every constructed instance is added here and stays, still referenced, until DoShutdown
        /// removes it.
        /// </summary>
        static HashSet<MediaSoundPlaybackExImpl> activeInstances = new HashSet<MediaSoundPlaybackExImpl>();

        public MediaSoundPlaybackExImpl(MM_EX_FEEDBACK_SOUND feedbackSound, string filename, bool isLoop, List<Device> modelDevices, bool isAutoShutdown = false)
        {
            instanceId = idGenerator.Next();
            // The id is logged as eight hex digits, for example 1A2B3C4D, so concurrent sounds can
            // be told apart in the log.
            logger.MethodEnter(string.Format("({0:X8})", instanceId));
            this.feedbackSound = feedbackSound;
            this.filename = filename;
            this.isLoop = isLoop;
            this.isAutoShutdown = isAutoShutdown;
            isShutdownPending = false;
            devices = modelDevices;

            logger.Debug(string.Format("({0:X8}): MediaSoundPlayback created. FeedbackSound: {1}, filename: {2}, isLoop: {3}, isAutoShutdown: {4}", instanceId, feedbackSound, filename, isLoop, isAutoShutdown));

            // If some some key sounds, need to make the object auto-shutdown because the VOIP app is not calling Shutdown()
            switch (feedbackSound)
            {
                // For each of these ringing sounds auto-shutdown is forced on, even when the
                // caller passed false. The instance then leaves activeInstances when its playback
                // completes.
                case MM_EX_FEEDBACK_SOUND.MM_EX_RINGING_SOUND:
                case MM_EX_FEEDBACK_SOUND.MM_EX_RINGBACK_SOUND:
                case MM_EX_FEEDBACK_SOUND.MM_EX_VIDEO_CALL_RINGING_SOUND:
                case MM_EX_FEEDBACK_SOUND.MM_EX_DELEGATE_RINGING_SOUND:
                case MM_EX_FEEDBACK_SOUND.MM_EX_FULL_SCREEN_RINGING_SOUND:
                case MM_EX_FEEDBACK_SOUND.MM_EX_PRIVATE_LINE_RINGING_SOUND:
                case MM_EX_FEEDBACK_SOUND.MM_EX_RESPONSE_GROUP_RINGING_SOUND:
                case MM_EX_FEEDBACK_SOUND.MM_EX_TEAM_RINGING_SOUND:
                    {
                        if (!isAutoShutdown)
                        {
                            logger.Debug(string.Format("({0:X8}): As a workaround, {1} playback will auto-shutdown", instanceId, feedbackSound));
                            this.isAutoShutdown = true;
                        }
                    }
                    break;
            }

            activeInstances.Add(this);
            // This is only a diagnostic, and construction goes on normally. With 17 live
            // instances, all of them are logged, and each further construction logs the whole set
            // again.
            if (activeInstances.Count > 16)
            {
                logger.Error("****** Multiple outstanding instances of SoundPlayback detected:");
                foreach (var instance in activeInstances)
                    logger.Error(string.Format("    id: {0:X8}, sound: {1}, filename: {2}, isLoop: {3}",
                        instance.instanceId, instance.feedbackSound, instance.filename, instance.isLoop));
            }
        }

        public MM_EX_FEEDBACK_SOUND FeedbackSound
        {
            get
            {
                return feedbackSound;
            }
        }
        public string Filename
        {
            get
            {
                return filename;
            }
        }
        public bool IsLoop
        {
            get { return isLoop; }
            set { isLoop = value; }
        }

        /// <summary>
        /// There is no separate pause here: the playback is stopped with the same call Stop uses.
        /// Before Play has produced a playback, this returns at once.
        /// </summary>
        public void Pause()
        {
            logger.MethodEnter(string.Format("({0:X8})", instanceId));

            if (mediaPlayback == null)
                return;

            mediaPlayback.Stop(null, null);

            logger.MethodExit(string.Format("({0:X8})", instanceId));
        }

        public void Play()
        {
            logger.MethodEnter(string.Format("({0:X8})", instanceId));

            // The success callback receives the resolved source. The error callback shuts the
            // instance down if no playback was ever made or a shutdown is pending.
            MediaPlaybackHelpers.GetMediaSource(filename, MediaPlatformExImpl.mediaEngine,
                // Success
                (MediaSource mediaSource) =>
                {
                    logger.MethodEnter(string.Format("({0:X8})", instanceId));

                    // A shutdown was requested while the source was being resolved. With no
                    // playback yet, DoShutdown only removes this instance from activeInstances.
                    if (isShutdownPending)
                    {
                        DoShutdown();
                        return;
                    }

                    // The lambda parameter below shadows the field, so this.mediaPlayback is the
                    // stored playback and mediaPlayback is the new one.
                    MediaPlaybackHelpers.GetMediaPlayback(mediaSource, devices, MediaPlatformExImpl.mediaEngine,
                        // Success
                        (MediaPlayback mediaPlayback) =>
                        {
                            logger.MethodEnter(string.Format("({0:X8})", instanceId));

                            // A null result is only logged. The instance stays in activeInstances,
                            // and any earlier playback is kept.
                            if (mediaPlayback == null)
                            {
                                logger.Debug(string.Format("({0:X8}): Failed to create MediaPlayback.", instanceId));
                                return;
                            }

                            // When a later Play yields a different playback, the old one is
                            // unhooked and removed from the engine first, so it can't raise
                            // completion into this object.
                            if (this.mediaPlayback != null && this.mediaPlayback != mediaPlayback)
                            {
                                this.mediaPlayback.OnPlaybackCompleted -= OnMediaPlaybackCompleted;
                                MediaPlaybackHelpers.RemoveMediaPlayback(this.mediaPlayback, MediaPlatformExImpl.mediaEngine, null, null);
                            }
                            this.mediaPlayback = mediaPlayback;

                            // Checked after the playback is stored, so that DoShutdown removes it
                            // from the engine as well.
                            if (isShutdownPending)
                            {
                                DoShutdown();
                                return;
                            }

                            // The handler is attached before Play is issued. SetLoop takes isLoop
                            // as it is now, so later changes to IsLoop don't reach this playback.
                            mediaPlayback.OnPlaybackCompleted += OnMediaPlaybackCompleted;
                            mediaPlayback.SetLoop(isLoop, null, null);
                            mediaPlayback.Play(null, null);
                            logger.MethodExit(string.Format("({0:X8})", instanceId));
                        },
                        // Error
                        () =>
                        {
                            logger.MethodEnter(string.Format("({0:X8})", instanceId));
                            // A failed playback with no earlier one leaves nothing to play, so the
                            // instance is dropped from activeInstances.
                            if (this.mediaPlayback == null || isShutdownPending)
                                DoShutdown();
                        });
                    logger.MethodExit(string.Format("({0:X8})", instanceId));
                },
                // Error
                () =>
                {
                    logger.MethodEnter(string.Format("({0:X8})", instanceId));
                    if (this.mediaPlayback == null || isShutdownPending)
                        DoShutdown();
                });
            logger.MethodExit(string.Format("({0:X8})", instanceId));
        }

        /// <summary>
        /// When a playback exists, the shutdown happens now. Otherwise it is handed to the Play
        /// callbacks through isShutdownPending.
        /// </summary>
        public void Shutdown()
        {
            logger.MethodEnter(string.Format("({0:X8})", instanceId));

            if (mediaPlayback != null)
            {
                DoShutdown();
            }
            else
            {
                isShutdownPending = true;
            }
        }

        /// <summary>
        /// Removes the playback from the engine if there is one, then drops this instance from
        /// activeInstances. It runs from Shutdown, from the Play callbacks and on completion when
        /// auto-shutdown is on.
        /// </summary>
        private void DoShutdown()
        {
            logger.MethodEnter(string.Format("({0:X8})", instanceId));

            if (mediaPlayback != null)
                MediaPlaybackHelpers.RemoveMediaPlayback(mediaPlayback, MediaPlatformExImpl.mediaEngine, null, null);

            activeInstances.Remove(this);

        }

        public int PlaybackRate
        {
            get
            {
                throw new COMException("", E_NOTIMPL);
            }
            set
            {
                throw new COMException("", E_NOTIMPL);
            }
        }

        public uint Position
        {
            get
            {
                throw new COMException("", E_NOTIMPL);
            }
            set
            {
                throw new COMException("", E_NOTIMPL);
            }
        }

        /// <summary>
        /// Stops without releasing: the playback stays stored, so Shutdown can still remove it from
        /// the engine.
        /// </summary>
        public void Stop()
        {
            logger.MethodEnter(string.Format("({0:X8})", instanceId));

            if (mediaPlayback != null)
                mediaPlayback.Stop(null, null);
        }

        /// <summary>
        /// Auto-shutdown runs before the event is raised, so handlers see the playback already
        /// removed from the engine and the instance gone from activeInstances.
        /// </summary>
        private void OnMediaPlaybackCompleted(MediaPlayback mediaPlayback)
        {
            logger.MethodEnter(string.Format("({0:X8})", instanceId));

            if (isAutoShutdown)
                DoShutdown();

            // The event passes this object as the sender, not the engine playback.
            if (OnPlaybackCompleted != null)
                OnPlaybackCompleted(this);
        }

        public event _IMediaSoundPlaybackEventsEx_OnPlaybackCompletedEventHandler OnPlaybackCompleted;
    }
}
