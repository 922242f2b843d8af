namespace MediaEngine.Model
{
    /// <summary>
    /// Switches and data for the Lync telephony extensions.
    /// </summary>
    public class MicrosoftUCExtensionsAttributes
    {
        // Implements MicrosoftUCExtensions
        public bool                 TelephonyEnabled;     // True enables all telephony extensions. False disables telephony extensions. 
        /// <summary>
        /// When true, the call cannot be downgraded to audio only.
        /// </summary>
        public bool                 IsAudioVideoEnabled;  // True if Lync telephony extension supports audio/video (we can not downgrade to audio-only)
        public bool                 CallParkEnabled;      // True if Lync telephony extension supports call park
        public bool                 CallTransferEnabled;  // True if Lync telephony extension supports call transfer
        public bool                 CallForwardingEnabled;// True if Lync telephony extension supports call forwarding
        public bool                 SimultaneousRingEnabled;// True if Lync telephony extension supports simultaneous ring
        public string               CpsUriString;         // Call Park Service URI
        public string               CallRoutingXML;       // Call Routing information received from E2 in the form of an XML
    }
}
