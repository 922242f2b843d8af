using MediaEngine.Logging;
using MediaEngine.Model;
using SFB.MediaManagerEx;

namespace SFBConnector
{
    /// <summary>
    /// Helper that handle ring back
    /// </summary>
    internal class RingbackHelper
    {
        #region internal variable

        MediaPlatformExImpl mediaPlatform;

        bool stopRingback;
        bool wasEstablished;

        internal IMediaSoundPlaybackEx MediaSoundPlayback;

        #endregion

        #region constructor

        internal RingbackHelper(MediaPlatformExImpl mediaPlatform)
        {
            this.mediaPlatform = mediaPlatform;

            this.RingbackDisabled = false;
        }
        #endregion

        #region internal method

        internal bool RingbackDisabled { get; private set; }

        internal void OnCallCreated(MediaCall mediaCall)
        {            
            if (mediaCall == null)
                return;

            // Subscribes without checking for an earlier subscription, so passing the same call
            // twice delivers each state twice.
            mediaCall.OnCallState += this.OnCallState;
        }

        internal void OnChannelCreated(MediaChannelExImpl channel)
        {            
            if (channel == null)
                return;            

            // Only audio channels are watched, since remote audio is what ends the ringback.
            if (channel.MediaType == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO)
                channel.OnContributingSourcesChanged += this.OnAudioContributingSourceChanged;
        }

        
        /// <summary>
        /// Once an established state is seen, every later state is ignored for this instance; the
        /// stop requested at establishment stays.
        /// </summary>
        internal void OnCallState(MediaCall caller, DVMediaCallOfferAnswerState OfferAnswerState)
        {
            //If a call was established, we don't need to do this all

            if (this.wasEstablished)
                return;

            switch (OfferAnswerState)
            {
                case DVMediaCallOfferAnswerState.DVMCOAS_Established:
                case DVMediaCallOfferAnswerState.DVMCOAS_EstablishedICEInProgress:
                case DVMediaCallOfferAnswerState.DVMCOAS_EstablishedICEReinviteNeeded:

                    // The call is answered, so remote audio from now on stops the ringback.
                    this.stopRingback = true;
                    wasEstablished = true;

                    //If this is the current ringback instance, clear it
                    if (this.mediaPlatform.blockingRingbackHelper == this)
                        this.mediaPlatform.blockingRingbackHelper = null;
                    return;

                //If rining: the offer is out and the answers are awaited
                case DVMediaCallOfferAnswerState.DVMCOAS_ProcessingAnswers:

                    //Only mark it if no other is currently blocking
                    if (mediaPlatform.blockingRingbackHelper != null)
                        return;
                    
                    // Claims the platform-wide slot so only one ringing call blocks at a time; the
                    // slot is released here only when this call reaches an established state.
                    this.mediaPlatform.blockingRingbackHelper = this;

                    break;
                
                
                //Either a error state or dropped
                case DVMediaCallOfferAnswerState.DVMCOAS_Failed:
                case DVMediaCallOfferAnswerState.DVMCOAS_Finished:

                    //Stop the ringback if its not used anymore
                    this.stopRingback = true;

                    break;
            }
        }

        /// <summary>
        /// Only changes reported from SSRC count as remote audio arriving; other contributing
        /// source changes are ignored.
        /// </summary>
        internal void OnAudioContributingSourceChanged(MediaChannelExImpl channel, MediaCollectionExImpl csrcList, bool fromSSRC)
        {
            if (!fromSSRC)
                return;

            logger.MethodEnter();            

            StopRingback();                        
        }
        #endregion

        #region private method
        /// <summary>
        /// Stops and shuts down playback only after an established, error or drop state has set
        /// stopRingback and a playback object exists; otherwise it does nothing. Once it runs,
        /// RingbackDisabled stays true, because nothing here sets it back to false.
        /// </summary>
        void StopRingback()
        {
            //Only call it, if blocking was requested
            if (this.stopRingback &&
                this.MediaSoundPlayback != null)
            {
                this.RingbackDisabled = true;

                logger.Debug("Stop ringback");

                this.MediaSoundPlayback.Stop();
                this.MediaSoundPlayback.Shutdown();
            }
        }
        #endregion

        static Logger logger = new Logger(typeof(RingbackHelper), null);
    }
}
