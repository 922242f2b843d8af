/*
 * Holds a snapshot of a call's media devices and stream figures as public fields, with no methods,
 * defaults or checks, so each value is whatever the code filling it assigns. CallInfo exposes one
 * of these through its MediaInfo field, beside the RTP and simulcast data. Fields fall into
 * groups: audio capture and playback, camera video capture, playback and transmit, presentation
 * capture, playback and transmit, and reception and echo figures. Fields left unset keep the
 * language defaults: null for strings and zero for numbers.
 */
using System;

namespace MediaEngine.Model
{
    public class CallMediaInfo
    {
        /*** Audio Capture Information ***/
        public String         AudioCaptureDevice;
        public Int32          AudioTransmitSamplingRate;
        /*** Audio Playback Information ***/
        public String         AudioPlaybackDevice;
        public Int32          AudioReceiveSamplingRate;
        /*** Video Capture Information ***/
        public String         VideoCaptureDevice;
        public Int32          VideoCaptureWidth;
        public Int32          VideoCaptureHeight;
        /// <summary>
        /// Aspect ratio is kept as two integers rather than one ratio value, so a 4:3 picture is
        /// Num 4 and Denom 3, and a reader divides them itself.
        /// </summary>
        public Int32          VideoCapturePictureAspectRatioNum;
        public Int32          VideoCapturePictureAspectRatioDenom;
        /// <summary>
        /// Each source carries nominal, current and average rates as Double, so the expected figure
        /// can be compared with the live and long-run ones.
        /// </summary>
        public Double         VideoCaptureNominalRate;
        public Double         VideoCaptureCurrentRate;
        public Double         VideoCaptureAverageRate;
        /// <summary>
        /// The three percentage fields describe one capture source, yet nothing here ties them to a
        /// total of 100.
        /// </summary>
        public Int32          VideoCaptureCIFPercentage;
        public Int32          VideoCaptureVGAPercentage;
        public Int32          VideoCaptureHDPercentage;
        /*** Video Playback Information ***/
        public String         VideoPlaybackMethod;
        public Int32          VideoPlaybackWidth;
        public Int32          VideoPlaybackHeight;
        public Int32          VideoPlaybackPictureAspectRatioNum;
        public Int32          VideoPlaybackPictureAspectRatioDenom;
        public Double         VideoPlaybackCurrentRate;
        public Double         VideoPlaybackAverageRate;
        public Int32          VideoPlaybackCIFPercentage;
        public Int32          VideoPlaybackVGAPercentage;
        public Int32          VideoPlaybackHDPercentage;
        /*** Video Transmission Information ***/
        public METxResolutionConstraint      TransmitResolutionConstraint;
        public MERxResolutionConstraint      ReceiveResolutionConstraint;
        public Int32          VideoTransmitWidth;
        public Int32          VideoTransmitHeight;
        /*** Video Presentation Capture Information ***/
        public String         PresentationVideoCaptureDevice;
        public Int32          PresentationVideoCaptureWidth;
        public Int32          PresentationVideoCaptureHeight;
        public Int32          PresentationVideoCapturePictureAspectRatioNum;
        public Int32          PresentationVideoCapturePictureAspectRatioDenom;
        public Double         PresentationVideoCaptureNominalRate;
        public Double         PresentationVideoCaptureCurrentRate;
        public Double         PresentationVideoCaptureAverageRate;
        /*** Presentation Playback Information ***/
        public String         PresentationVideoPlaybackMethod;
        public Int32          PresentationVideoPlaybackWidth;
        public Int32          PresentationVideoPlaybackHeight;
        public Int32          PresentationVideoPlaybackPictureAspectRatioNum;
        public Int32          PresentationVideoPlaybackPictureAspectRatioDenom;
        public Double         PresentationVideoPlaybackCurrentRate;
        public Double         PresentationVideoPlaybackAverageRate;
        /*** Presentation Transmission Information ***/
        public METxResolutionConstraint PresentationTransmitResolutionConstraint;
        public MERxResolutionConstraint PresentationReceiveResolutionConstraint;
        public Int32                    PresentationVideoTransmitWidth;
        public Int32                    PresentationVideoTransmitHeight;
        /*** Reception Status Information ***/
        public MEVideoReceptionStatus VideoReceptionStatus;
        public MEAudioReceptionStatus AudioReceptionStatus;
        /// <summary>
        /// Besides reception status, this group carries the capture format and the echo canceller
        /// figures.
        /// </summary>
        public String                 VideoCaptureFormat;
        public Int32                  AECResets;
        public Double                 EchoAttenuation;
        public Double                 ResidualEcho;
        public Double                 EchoCoupling;
        public Double                 MicAudioLevel;
        /// <summary>
        /// Free-form string whose layout is set by the code that fills it.
        /// </summary>
        public String                 ActiveSpeakerHistory;
        public Int32                  AECType;
    }
}
