using MediaEngine.RMEP;

namespace MediaEngine.Model
{
	/// <summary>
	/// The ServerDiscoveryProvider class represents the discovery of the SIP server and certificate service.
	/// Also, refer to MediaEngine.RMEP.RmepObject for Get/Refresh methods.
	/// Properties: State, ReasonCode, InternalSIPServer, InternalCertServiceUrl, ExternalSIPServer, ExternalCertServiceUrl.
	/// </summary>
	public class ServerDiscoveryProvider : RmepObject
	{
		/// <summary>
		/// The discovered server properties stay null until the agent reports them.
		/// </summary>
		public ServerDiscoveryProvider(Endpoint owner)
		{
			Owner = owner;
		}

		internal void OnCreated()
		{
		}

		internal void OnRemoved()
		{
			RemoveFromGlobalRegistries();
		}
		
        #region   --- state ---

        /// <summary>
        /// Accesses Owner of Server Discovery Provider
        /// </summary>
        public Endpoint Owner { get; internal set; }

	    /// <summary>
	    /// The current server discovery state.
	    /// </summary>
        public DVServerDiscoveryState State { get; internal set; }

        /// <summary>
        /// Provides a detailed explanation of the current discovery state.
        /// </summary>
        public DVServerDiscoveryReasonCode ReasonCode { get; internal set; }
	    #endregion // --- state ---

		#region   --- parameters ---

        /// <summary>
        /// The discovered internal SIP server.
        /// </summary>
        public string InternalSIPServer { get; internal set; }

		/// <summary>
		/// The discovered internal certificate service URL.
        /// </summary>
        public string InternalCertServiceUrl { get; internal set; }

        /// <summary>
        /// The discovered external SIP server.
        /// </summary>
        public string ExternalSIPServer { get; internal set; }

	    /// <summary>
	    /// The discovered external certificate service URL.
	    /// </summary>
	    public string ExternalCertServiceUrl { get; internal set; }

	    #endregion // --- parameters ---

        #region  --- methods ---

        /// <summary>
        /// Starts the server discovery.
        /// </summary>
		/// <param name="sipAOR"> The SIP address of record.</param>
		/// <param name="user"> login user.  May be null.</param>
		/// <param name="password"> login password.  May be null.</param>
        public void StartServerDiscovery(string sipAOR, string user = null, string password = null,
			SuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			// Only sipAOR is always passed; user and password may be null when not needed.
			var request = new ServerDiscoveryProviderMethods.StartServerDiscovery
			{
				sipAOR = sipAOR,
				user = user,
				password = password,
			};
			// The discovered servers arrive later through state updates, not through onSuccess.
			SendRequest(request, onSuccess, onError);
		}

		#endregion		
    }
}
