using MediaEngine.RMEP;

namespace MediaEngine.Model
{
	/// <summary>
	/// The CertificateProvider class represents the client certificate retrieval.
	/// Also, refer to MediaEngine.RMEP.RmepObject for Get/Refresh methods.
	/// Properties: Certificate, PrivateKey, ReasonCode, State.
	/// </summary> 
	public class CertificateProvider : RmepObject
	{
		/// <summary>
		/// State and parameters stay at their defaults until the agent reports them.
		/// </summary>
		public CertificateProvider(Endpoint owner)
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
        /// Accesses Owner of Certificate Provider
        /// </summary>
        public Endpoint Owner { get; internal set; }

        /// <summary>
        /// The current certificate retrieval state.
        /// </summary>
        public DVCertificateRetrievalState State { get; internal set; }

        /// <summary>
        /// Provides a detailed explanation of the current cert retrieval state.
        /// </summary>
        public DVCertificateRetrievalReasonCode ReasonCode { get; internal set; }
	    #endregion // --- state ---

		#region   --- parameters ---

        /// <summary>
        /// The retrieved private key.
        /// </summary>
        public string PrivateKey { get; internal set; }
	
        /// <summary>
        /// The retrieved certificate.
        /// </summary>
        public string Certificate { get; internal set; }

	    #endregion // --- parameters ---

        #region  --- methods ---

		/// <summary>
		/// Requests retrieval of a client certificate.
		/// </summary>
		/// <param name="stsURI"> Security Token Service (STS) URI</param>
		/// <param name="host"> The host</param>
		/// <param name="epid"> The endpoint id</param>
		/// <param name="sipAOR"> The SIP address of record</param>
		/// <param name="user"> The login user</param>
		/// <param name="password"> The login password</param>
		public void ObtainCertificate(string stsURI, string host, string epid, string sipAOR = null,
			string user = null, string password = null, SuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			// stsURI, host and epid are always passed; sipAOR, user and password may be null and
			// are then not sent.
			var request = new CertificateProviderMethods.ObtainCertificate
			{
				stsURI = stsURI,
				host = host,
				epid = epid,
				sipAOR = sipAOR,
				user = user,
				password = password,
			};
			// Success means the request was accepted; Certificate and PrivateKey hold results only
			// after the agent reports them.
			SendRequest(request, onSuccess, onError);
		}

		#endregion		
    }
}
