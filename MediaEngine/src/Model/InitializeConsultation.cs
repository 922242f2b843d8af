namespace MediaEngine.Model
{
    /// <summary>
    /// One CSTA session; request and response IDs pair with their SIP result codes.
    /// </summary>
    public class CSTASessionAttributes
    {
        // Implements CSTASession
        public string               CallID;               // Active call or incoming invitation for this CSTA Session
        public string               Call_CallID;          // Call_CallID
        public CSTASessionState     State;                // State for this CSTA Session
        public DVCSTAReasonCode     ReasonCode;           // Server-oriented reason code
        public int                  NextIncomingRequestID;// NextIncomingRequestID
        public string               NextIncomingRequest;  // NextIncomingRequest
        public int                  NextIncomingResponseID;// NextIncomingResponseID
        public int                  NextIncomingResponseSIPResultCode;// NextIncomingResponseSIPResultCode
        public string               NextIncomingResponse; // NextIncomingResponse
        public int                  FailedRequestID;      // FailedRequestID
        public string               FailedRequest;        // FailedRequest
        public int                  FailedRequestSIPResultCode;// FailedRequestSIPResultCode
        

    }

    public class CSTASessionsAttributes
    {
        /// <summary>
        /// When false, later CSTA calls fail.
        /// </summary>
        public bool            CSTAEnabled;          // True if overall CSTA interface is active (otherwise subsequent calls into CSTA will fail)
    }

    public class ParticipantAttributes
    {
        // Implements Participant
        public string               URI;                  // URI of this party in a dialog; in the form of "user@domain" without URI scheme
        /// <summary>
        /// May be null when the name is unknown.
        /// </summary>
        public string               DisplayName;          // DisplayName of this party in a dialog; may be NULL if not available
        public bool                 IsSelf;               // True if this participant represents this endpoint
        public DVParticipantState   State;                // State
        public DVParticipantMediaState MediaState;        // MediaState
        public DVParticipantMediaMode MediaMode;          // MediaMode (if Participant supports audio/video)
        public DVParticipantReasonCode ReasonCode;        // ReasonCode
        public int                  SIPResultCode;        // SIPResultCode
        /// <summary>
        /// Int32 action set for the participant.
        /// </summary>
        public int                  AllowedActions;       // Actions that are allowed for this participant
        public int                  AudioMediaSourceID;   // Call ID of call that provides audio for this participant
        public int                  VideoMediaSourceID;   // Call ID of call that provides video for this participant
    }

    public class ParticipantsAttributes
    {
        // Implements Participants
    }

    public class ConferenceAttributes
    {
        // Implements Conference
        public string               ID;                   // Media "Conference ID" value
        public string               URI;                  // URI of conference if one is provided
        public string               ConversationID;       // Lync-oriented conversation ID value
        public string               InvitationFromURI;    // URI of conference initiator
        public string               InvitationFromDisplayName;// Display name of conference initiator, if available
        public int                  SIPResultCode;        // SIPResultCode
        public string               Call_CallID;
        public DVConferenceConnectionState ConnectionState;// ConnectionState
        public DVConferenceConnectionReasonCode ConnectionReasonCode;// ReasonCode
        public DVParticipantsMediaState ParticipantsMediaState;// Participants state (combined)
        /// <summary>
        /// Both lock flags apply only to managed conferences.
        /// </summary>
        public bool                 CanModifyConferenceLock;// True if managed conference and actor is moderator
        public bool                 IsLocked;             // True if managed conference and conference is locked
        public DVConferenceLockReasonCode LockReasonCode; // ConferenceLockReasonCode
   }

    public class ConferenceServiceAttributes
    {
        // Implements ConferenceService
        public string               URI;                  // Conference service URI
        public DVConferenceServiceType Type;              // Conference service type (static, dynamic)
    }

    public class ConferencesAttributes
    {
        // Implements Conferences
    }

    public class ConferenceServicesAttributes
    {
        // Implements ConferenceServices
        public bool                 Enabled;              // Specifies whether Dynamic Conference Services are turned On or Off
     }
}
