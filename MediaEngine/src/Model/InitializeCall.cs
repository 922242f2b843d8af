using System;

namespace MediaEngine.Model
{
    /// <summary>
    /// Presentation received from the remote side; VideoWindowHandle is where it is drawn.
    /// </summary>
    public class IncomingPresentationAttributes
    {
        public IntPtr VideoWindowHandle;
        public DVPresentationReasonCode ReasonCode;
        public DVPresentationState PresentationState;
    }

    public class OutgoingPresentationAttributes
    {
        public DVPresentationReasonCode ReasonCode;
        public DVPresentationState PresentationState;
        public DVPresentationType PresentationType;
        public Int32 MonitorNumber;
        /// <summary>
        /// This window handle is Int32 while other handles in this file are IntPtr.
        /// </summary>
        public Int32 WindowHandle;
    }

    public class FECCManagerAttributes
    {
        public Byte PresetsNum;
        public Byte DefaultVideoSourceID;
   }

    /// <summary>
    /// Call state exposed to the desktop control layer together with the media settings passed down
    /// from call processing.
    /// </summary>
    public class CallAttributes
    {
        /*** CallControl Desktop Interface ***/
        // call identification
        public String               CallID;
        public String               ConversationID;
        // call state
        public DVCallState          State;
        public DVCallMode           Mode;
        public DVCallMode           NextMode;
        public DVCallReasonCode     ReasonCode;
        public Int32                SIPResultCode;
        public Boolean              HasVideo;
        public DVMediaMode          AudioMode;
        public DVMediaMode          VideoMode;
        public String               RemoteCertificate_X509;
        public Boolean              LyncEmergencyCall;
        public String               ParkOrbit;
        public String               ParkRetriever;
        // offer/answer
        public Boolean              UseRemoteOffer;

        /*** CallProcessing Interface ***/
        // for media management
        public Boolean              AllowAudio;
        public Boolean              AllowVideo;
        public Boolean              ReceiveAudio;
        public Boolean              ReceiveVideo;
        public Boolean              UseDynamicBandwidth;
        public DVMediaMode          AllowedAudioMode;
        public DVMediaMode          AllowedVideoMode;
        /// <summary>
        /// Receive and transmit limits are separate so each direction can be capped on its own.
        /// </summary>
        public Int32                MaximumReceiveBitrate;
        public Int32                PreferredReceiveBitrate;
        public Int32                MaximumTransmitBitrate;
        public Int32                MinimumTransmitBitrate;
        /// <summary>
        /// The negotiated values are results of offer and answer, not settings to be filled in.
        /// </summary>
        public Int32                NegotiatedTransmitBitrate;
        public Int32                NegotiatedReceiveBitrate;
        // for call transfer processing 
        public String               TransferTargetURL;
        public String               TransferTargetDisplayName;
        // for conference enhanced version
        public String               PreviousCall_CallID;
        // VRCP support
        public String               IncomingVRCPMessage;
        // Video Window Handle attribute
        public IntPtr               VideoWindowHandle;
        // Report channels created so far on this Call
        public Int32                NumberOfVideoStreams;
   }

    public class CallsAttributes
    {
        /*** CallControl Desktop Interface ***/
        public Boolean              IsNewCallAllowed;
        public DVNewCallAllowedReasonCode  ReasonCode;
   }

    /// <summary>
    /// The SIP-side view of a call: state plus the current offer and answer SDP text.
    /// </summary>
    public class SIPCallAttributes
    {
        /*** CallProcessing Interface ***/
        // call identification
        public String               CallID;
        public String               ConversationID;
        // call state
        public DVCallState          State;
        public DVCallMode           Mode;
        public DVCallMode           NextMode;
        public DVCallReasonCode     ReasonCode;
        public Int32                SIPResultCode;
        // for offer/answer control
        public String               CurrentOffer;
        public String               CurrentAnswer;
        public Boolean              LyncEmergencyCall;
        // for park/retrieve
        public String               ParkOrbit;
        public String               ParkRetriever;
        // for offer/answer negotiation
        public Boolean              UseRemoteOffer;
        // for managing call transfer
        public String               TransferTargetURL;
        public String               TransferTargetDisplayName;
   }

    public class SIPCallsAttributes
    {
    }

    /// <summary>
    /// Media session for the call whose ID is in CallID; fields below are grouped by who writes
    /// them.
    /// </summary>
    public class MediaCallAttributes
    {
        public String               CallID;        // ID of owner Call/SIPCall
        public DVMediaCallOfferAnswerState OfferAnswerState;  // offer answer state
        public String               CurrentOffer;  // current local offer SDP 
        public String               CurrentAnswer; // current local answer SDP
        public Boolean              HasVideo;      // true if either Local or Remote SDP has video line 
        public DVMediaMode          AudioMode;     // enabled media mode for the local endpoint for audio
        public DVMediaMode          VideoMode;     // enabled media mode for the local endpoint for video
        public String               QoeXmlAudioMediaLine; // QoE XML for the audio media line
        public String               QoeXmlVideoMediaLine; // QoE XML for the video media line
        /*** these are passed down from CallProcessing via Set(...) ***/
        public Boolean              AllowAudio;    // whether the call is allowed to send/receive audio packets
        public Boolean              AllowVideo;    // whether the call is allowed to send/receive video packets
        public Boolean              UseDynamicBandwidth; // whether the call will use dynamic media bandwidth management
        public DVMediaMode          AllowedAudioMode; // allowed audio mode set by callProcessing
        public DVMediaMode          AllowedVideoMode; // allowed video mode set by callProcessing
        public Int32                PreferredReceiveBitrate; // preferred receive (e.g., encoding) bitrate which is used by ME to calculate  bandwidth-as-sip
        public Int32                MinimumTransmitBitrate; // minimum transmit (e.g., decoding) bitrate which is used to indicated the minimum bandwidth to remote endpoints
        public Boolean              MuteAudioCapture; // whether to mute the audio capture
        public Boolean              MuteAudioPlayback; // whether to mute the audio playback 
        public Boolean              MuteVideoCapture; // whether to mute the video capture 
        /*** these are passed back to SIPCall/Call ***/
        public Int32                MaximumAudioTransmitBitrate; // the maximum audio transmit (e.g., decoding) bitrate being used, which is expected to be less than the MaximumTransmitBitrate
        public Int32                MaximumVideoTransmitBitrate; // the maximum video transmit (e.g., decoding) bitrate being used, which is expected to be less than the MaximumTransmitBitrate
        public Int32                MaximumAudioReceiveBitrate; // the maximum audio receive (e.g., encoding) bitrate being used, which is expected to be less than the MaximumReceiveBitrate
        public Int32                MaximumVideoReceiveBitrate; // the maximum video receive (e.g., encoding) bitrate being used, which is expected to be less than the MaximumReceiveBitrate
        public DVBandwidthManagementPolicy      BandwidthManagementPolicy; // the current bandwidth management policy being enforced by ME
        /// <summary>
        /// Audio and video combined, e.g. 64,000 audio plus 1,000,000 video gives 1,064,000.
        /// </summary>
        public Int32                NegotiatedTransmitBitrate; // the negotiated transmit (e.g., decoding) bitrate (sum of audio and video)
        public Int32                NegotiatedReceiveBitrate; // the negotiated receive (e.g., encoding) bitrate (sum of audio and video)
        public DVMediaLastError     LastError;     // call the errors happened during configuring the media stack
        /// <summary>
        /// Left empty when the session is outbound.
        /// </summary>
        public BandwidthAllocationState AudioBWAS; // the remote bandwidth allocated for the session for audio symmetrically or nothing if the session is outbound
        public BandwidthAllocationState VideoBWAS; // the remote bandwidth allocated for the session for video symmetrically or nothing if the session is outbound
        public Boolean              IsExternalCall; // true if the session expects externally provided RTP data
        /*** audio/video I/O and playback setting ***/
        public DVDeviceType         AudioCaptureDevice_Type;
        public String               AudioCaptureDevice_UniqueId;
        public DVDeviceType         AudioPlaybackDevice_Type;
        public String               AudioPlaybackDevice_UniqueId;
        public DVDeviceType         VideoCaptureDevice_Type;
        public String               VideoCaptureDevice_UniqueId;
        // for playing a file or an ID
        public String               AudioMediaSource_ID;
        public String               AudioMediaSource_FileName;
        // Video Window Handle attribute
        public IntPtr               VideoWindowHandle;
        public IntPtr               PreviewWindowHandle;
   }

    public class MediaCallsAttributes
    {
    }

    /// <summary>
    /// Registration settings and state; the password and certificates are held as plain strings in
    /// this record.
    /// </summary>
    public class SIPRegistrationAttributes
    {
        /*** SIPRegistration Interface ***/
        public DVSIPRegistrationState  State;
        public DVSIPRegistrationReasonCode  ReasonCode;
        public Int32                   SIPResponseCode;
        public String                  SIPAddressOfRecord;
        public String                  SIPRegistrarURL;
        /// <summary>
        /// Timeout, retry timeout and refresh period are separate knobs for registration lifetime.
        /// </summary>
        public Int32                   RegistrationTimeout;
        public Int32                   FailedRegistrationRetryTimeout;
        public Int32                   RefreshPeriod;
        public String                  SIPRegistrarUser;
        public String                  SIPRegistrarPassword;
        public String                  ServerCertificate_X509;
        public Boolean                 BypassProxyForRegistration;
        public String                  ClientCertificate_X509;
        public String                  MSSecurityTokenServiceURI;
   }

    public class CertificateProviderAttributes
    {
        /*** CertificateProvider Interface ***/
        public DVCertificateRetrievalState    State;
        public DVCertificateRetrievalReasonCode   ReasonCode;
        /// <summary>
        /// The private key is carried as a plain string next to the certificate.
        /// </summary>
        public String                   PrivateKey;
        public String                   Certificate;
    }

    public class ServerDiscoveryProviderAttributes
    {
        /*** ServerDiscovery Interface ***/
        public DVServerDiscoveryState      State;
        public DVServerDiscoveryReasonCode ReasonCode;
        public String                      InternalSIPServer;
        public String                      InternalCertServiceUrl;
        public String                      ExternalSIPServer;
        public String                      ExternalCertServiceUrl;
    }

    /// <summary>
    /// One media or ringing device; IsAvailable can turn false when the device is unplugged, and
    /// UniqueId is what other records use to refer to it.
    /// </summary>
    public class DeviceAttributes
    {
        /*** VideoCapture, AudioCapture, ... Devices Interfaces ***/
        public DVDeviceType         Type;
        public String               UniqueId;   // Device Identifier 
        public String               Name;       // Device Name
        public Boolean              IsAvailable;// Tells if there is device avaliable to use or not. Some can become empty if pulled off.
        public Boolean              IsDefaultDevice; // Tells if this device is confogured to default one in MastrerControl
        public Boolean              IsDefaultCommunicationsDevice; // Tells if this device is confogured to default communications one in MastrerControl
        public String               DriverVersion;// Driver Version Number
        public Int32                Priority;     // Priority of a device in MasterControl
        public String               CompositeIdentifier;
        public String               CompositeDeviceName;
        public String               UVCVersion;   // UVC Version Number
    }

    public class HIDControlAttributes
    {
        public String               CompositeIdentifier;
        public String               CompositeDeviceName;
        public String               UCQ;
        public String               Capabilities;
    }

    public class WindowHandlesAttributes
    {
    }

    public class DevicesAttributes
    {
    }

    public class HIDControlsAttributes
    {
    }

    /// <summary>
    /// Device choice is held twice: Preferred is what was asked for and Active is what is actually
    /// in use, and the two can differ.
    /// </summary>
    public class MediaControlsAttributes
    {
        // preferred video/audio input/output devices
        public DVDeviceType         PreferredVideoInput_Type;
        public String               PreferredVideoInput_UniqueId;
        public DVDeviceType         PreferredAudioInput_Type;
        public String               PreferredAudioInput_UniqueId;
        public DVDeviceType         PreferredAudioOutput_Type;
        public String               PreferredAudioOutput_UniqueId;
        // active video/audio input/output devices
        public DVDeviceType         ActiveVideoInput_Type;
        public String               ActiveVideoInput_UniqueId;
        public DVDeviceType         ActiveAudioInput_Type;
        public String               ActiveAudioInput_UniqueId;
        public DVDeviceType         ActiveAudioOutput_Type;
        public String               ActiveAudioOutput_UniqueId;
        // volumes, mute
        public Int32                AudioInputVolume;
        public Int32                AudioOutputVolume;
        public Int32                RingingVolume;
        public Int32                AudioInputLevel;
        public Boolean              AudioMute;
        public Boolean              VideoMute;
        public Boolean              StartCallsWithVideoMuteOn;
        public Boolean              EnableAudioInputLevel;
        // video rendering
        public DVVideoRenderingMode VideoRenderingMode;
        public Boolean              DefaultAcousticEchoCancellation;
        public Boolean              CenterRemoteVideo;
        public Boolean              CropVideoTo16X9;
        // ringing device settings
        public DVDeviceType         PreferredRingingDevice_Type;
        public String               PreferredRingingDevice_UniqueId;
        public DVDeviceType         ActiveRingingDevice_Type;
        public String               ActiveRingingDevice_UniqueId;
        public String               RingtoneFile;
        // for video capture device
        public Int32                NumberOfMonitors;
        public Boolean              DefaultMicrophoneGainControl;
        public Int32                AverageSpeechLevel;
        // For newly discovered audio/video/ringing devicese
        public DVNewDevicePriorityPolicy NewDevicePriorityPolicy;
  }

    /// <summary>
    /// Tuning switches for input loudness processing.
    /// </summary>
    public class DebugMediaControlsAttributes
    {
         // input loudness attributes
        public Boolean              EchoSuppression;       // delivered middleware version >= 2009/03/27
        public Boolean              NoiseSuppression;      // delivered middleware version >= 2009/03/27
        public Boolean              AGC;                   // delivered middleware version >= 2009/03/27
        public Boolean              JustEchoCancellation;  // delivered middleware version >= 2009/03/27
        public Int32                AverageBackgroundLevel;// delivered middleware version >= 2009/03/27
        public DVInputLoudnessState LoudnessState;     // delivered middleware version >= 2009/03/27
    }

    /// <summary>
    /// Relay server entry including credentials and ports; IsGood reports whether the relay is
    /// usable.
    /// </summary>
    public class MediaRelayInfoAttributes
    {
        public String               ID;
        public DVMediaRelayType     MediaRelayType;
        public String               Domain;
        public String               HostName;
        public Int32                UDPPort;
        public Int32                TCPPort;
        public Boolean              PublicLocation;
        public String               Realm;
        public String               Username;
        public String               Password;
        public Int32                Duration;
        public String               IPAddressesStringValue;
        public Boolean              IsGood;
    }

    public class IceFirewallTraversalAttributes
    {
    }

    public class LicensingAttributes
    {
        public MELicenseStatus      Status;                  // license control status
        public MELicenseReasonCode  ReasonCode;              // reason code for current status 
        /// <summary>
        /// Only meaningful when the license is valid for a limited period.
        /// </summary>
        public Int32                DaysLeft;                // the number of days left when license is valid only for the specified period
        public String               LicenseActivationDetails;// details about the license activation course
        public String               LicenseXML;              // license XML with validity period, trialability, permissibility and signature
    }

    public class DebugLoggingAttributes
    {
        public String               Configuration;       // DebugLogging configuration: severity, domains and settings
        /// <summary>
        /// Compressed log bytes; the compression format is not given here.
        /// </summary>
        public Byte[]               InMemoryLogCompressed;
    }

    public class HardwareCapsAttributes
    {
        public String               SystemEnvironment;      // Capabilities of client and supported SDP attributes
        public String               ProgramInformation;     // Obfuscated information about me.exe
        /** Terminal RTCP-XR metrics **/
        public String               TerminalSystemEnvironment;// Capabilities of client and supported SDP attributes
        public String               TerminalProgramInformation;// Obfuscated information about me.exe
        public String               QoeXmlEndpointLine;     // QoE XML for the endpoint NIC 
    }

    //
    // Call Info
    //

    public class CallInfosAttributes
    {
    }

    /// <summary>
    /// Summary counts for the call log plus its retention limits.
    /// </summary>
    public class CallLogAttributes
    {
        public Int32                Entries;              // Number of entries in calllog
        public Int32                InboundCalls;         // Number of inbound calls in calllog
        public Int32                OutboundCalls;        // Number of outbound calls in calllog
        public Int32                MissedCalls;          // Number of missed calls in calllog
        public DateTime             OldestEntryDate;      // Date for the oldest item in the calllog
        public DateTime             NewestEntryDate;      // Date for the newest item in the calllog
        // CallLog settings
        public Int32                MaxEntries;           // Max entries stored in the call log 
        public Int32                MaxAge;               // Max age of entries stored in the call log 
   }

    // Validation Error Wrapper Attributes
    public class ValidationErrorAttributes
    {
        public Int32                ParameterIndex;
        public String               ParameterName;
        public DVValidationErrorCode ErrorCode;
    }

    //
    // String Validation
    //

    public class StringValidationErrorAttributes
    {
        public String               Value;
        /// <summary>
        /// Position within Value at which validation failed.
        /// </summary>
        public Int32                Offset;
        public Boolean              MustBeNonEmpty;
        public Int32                MaxLength;
    }

    //
    // Integer Validation
    //

    public class IntegerValidationErrorAttributes
    {
        public Int32                Value;
        public Int32                MinValue;
        public Int32                MaxValue;
    }

    //
    // Validation Errors
    //

    public class ValidationErrorsAttributes
    {
        public String               InterfaceID;
        public String               InterfaceName;
        public Int32                MethodID;
        public String               MethodName;
    }

    //
    // Codec Settings
    //

    public class CodecSettingsAttributes
    {
        public String               AvailableAudioCodecs;
        public String               AvailableVideoCodecs;
        public String               OfferedAudioCodecs;
        public String               OfferedVideoCodecs;
    }
}
