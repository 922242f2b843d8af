using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    /// <summary>
    /// Exposes OC endpoint extensions support
    /// </summary>
    public class MicrosoftUCExtensions : RmepObject
    {
        public delegate void IsEmergencyDialStringSuccessHandler(RmepObject sender, bool result);
        public delegate void NormalizeDialStringSuccessHandler(RmepObject sender, string result);

        /// <summary>
        /// Constructor
        /// </summary>
        public MicrosoftUCExtensions(Endpoint owner)
        {
            Owner = owner;
        }


        /// <summary>
        /// Called when intercomputer object is created
        /// </summary>
        internal void OnCreated()
        {
        }


        /// <summary>
        /// Called when intercomputer object is removed
        /// </summary>
        internal void OnRemoved()
        {
            RemoveFromGlobalRegistries();
        }


        #region Read Properties
        /// <summary>
        /// Links back to the endpoint
        /// </summary>
        public Endpoint Owner { get; internal set; }
        #endregion


        #region Methods

        /// <summary>
        /// Endpoint's call to normalize a number
        /// </summary>
        public void NormalizeDialString(string dialString, NormalizeDialStringSuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            MediaEngine.Model.MicrosoftUCExtensionsMethods.NormalizeDialString request = default(MediaEngine.Model.MicrosoftUCExtensionsMethods.NormalizeDialString);
            request.dialString = dialString;
            SendRequestGetResultInternal(request, (sender, reply) =>
                                                         {
                                                             // Passes the engine's normalized string through
                                                             // unchanged; no local validation is done.
                                                             var result = ((MediaEngine.Model.MicrosoftUCExtensionsMethods.NormalizeDialStringReply)reply).NormalizeDialString;
                                                             if (onSuccess != null)
                                                                 onSuccess(this, result);
                                                         }, onError);
        }

        /// <summary>
        /// Endpoint's call to check if a number is an emergency number
        /// </summary>
        public void IsEmergencyDialString(string dialString, IsEmergencyDialStringSuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            MediaEngine.Model.MicrosoftUCExtensionsMethods.IsEmergencyDialString request = default(MediaEngine.Model.MicrosoftUCExtensionsMethods.IsEmergencyDialString);
            request.dialString = dialString;
            SendRequestGetResultInternal(request, (sender, reply) =>
                                                         {
                                                             // The result comes entirely from the engine; nothing
                                                             // here checks the dial string.
                                                             var result = ((MediaEngine.Model.MicrosoftUCExtensionsMethods.IsEmergencyDialStringReply)reply).IsEmergencyDialString;
                                                             if (onSuccess != null)
                                                                 onSuccess(this, result);
                                                         }, onError);
        }

        #endregion

        #region Read-Only Properties
        /// <summary>
        /// Telephony capabilities enabled/disabled
        /// </summary>
        public bool TelephonyEnabled { get; internal set; }

        /// <summary>
        /// Audio/video capabilities enabled/disabled
        /// </summary>
        public bool IsAudioVideoEnabled { get; internal set; }

        /// <summary>
        /// Call parking capabilities enabled/disabled
        /// </summary>
        public bool CallParkEnabled { get; internal set; }

        /// <summary>
        /// Call transfer capabilities enabled/disabled
        /// </summary>
        public bool CallTransferEnabled { get; internal set; }

        /// <summary>
        /// Call forwarding capabilities to other people enabled/disabled
        /// </summary>
        public bool CallForwardingEnabled { get; internal set; }

        /// <summary>
        /// Simultaneous ringing capabilities with other endpoints enabled/disabled
        /// </summary>
        public bool SimultaneousRingEnabled { get; internal set; }

        /// <summary>
        /// Supported CPS URI that uses Microsoft's call routing
        /// XML extension
        /// </summary>
        public string CpsUriString { get; internal set; }
        #endregion


        #region Read-Write Properties
        private string _callRoutingXML;

        /// <summary>
        /// Call routing settings read back from endpoint
        /// </summary>
        public string CallRoutingXML
        {
            get { return _callRoutingXML; }
            internal set { _callRoutingXML = value; }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Sends call routing settings to the endpoint
        /// </summary>
        public void SetCallRoutingXML(string value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // CallRoutingXML is updated locally before sending and is not rolled back if the
            // request fails.
            this.CallRoutingXML = value;
            // Built with new instead of default, the same way as SetEnabled.
            MediaEngine.Model.MicrosoftUCExtensionsMethods.SetCallRoutingXML request = new MediaEngine.Model.MicrosoftUCExtensionsMethods.SetCallRoutingXML();
            request.CallRoutingXML = this.CallRoutingXML;
            SendRequest(request, onSuccess, onError);
        }

        #endregion

        #region Events

        #endregion
    }
}
