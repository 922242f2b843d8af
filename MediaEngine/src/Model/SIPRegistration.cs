using MediaEngine.RMEP;

namespace MediaEngine.Model
{
	/// <summary>
	/// The SIPRegistration class represents the endpoint's SIP registration status, configuration
	/// and user credentials.
	/// Also, refer to MediaEngine.RMEP.RmepObject for Get/Refresh methods.
	/// </summary>
	public class SIPRegistration : RmepObject
	{
		public SIPRegistration(Endpoint owner)
		{
			Owner = owner;
			// Both certificates start as empty objects, so the properties are non-null before any
			// data arrives.
			ServerCertificate = new Certificate();
			ClientCertificate = new Certificate();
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
		/// Accesses Owner of Sip Registration
		/// </summary>
		public Endpoint Owner { get; internal set; }

		/// <summary>
		/// The current registration state.
		/// </summary>
		public DVSIPRegistrationState State { get; internal set; }

		/// <summary>
		/// Provides a detailed explanation of the current registration state.
		/// </summary>
		public DVSIPRegistrationReasonCode ReasonCode { get; internal set; }
		
		/// <summary>
		/// Provides the SIP response code if registration is failing.
		/// </summary>
		public int SIPResponseCode { get; internal set; }

		#endregion // --- state ---

		#region  --- methods ---

		/// <summary>
		/// Enables automatic SIP registration.
		/// </summary>
		public void Enable(SuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			// Only the request is sent; State and ReasonCode change when the agent reports them,
			// not when this returns.
			SendRequest(new SIPRegistrationMethods.Enable(), onSuccess, onError);
		}


		/// <summary>
		/// Disables automatic SIP registration.
		/// </summary>
		public void Disable(SuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			SendRequest(new SIPRegistrationMethods.Disable(), onSuccess, onError);
		}
		
		#endregion

		#region  --- parameters ---

		/// <summary>
		/// The SIP Registration local address-of-record or URI.
		/// </summary>
		public string SIPAddressOfRecord { get; internal set; }

		/// <summary>
		/// The SIP Registrar server URL.
		/// </summary>
		public string SIPRegistrarURL { get; internal set; }

		/// <summary>
		/// The registration timeout in seconds.
		/// </summary>
		public int RegistrationTimeout { get; internal set; }

		/// <summary>
		/// The time to wait before retrying after a failed registration attempt.
		/// </summary>
		public int FailedRegistrationRetryTimeout { get; internal set; }

		/// <summary>
		/// The time to wait before refreshing a registration.
		/// </summary>
		public int RefreshPeriod { get; internal set; }

		/// <summary>
		/// The registrar login user.
		/// </summary>
		public string SIPRegistrarUser { get; internal set; }

		/// <summary>
		/// The registrar login password.
		/// </summary>
		public string SIPRegistrarPassword { get; internal set; }

		#region Certificates
		
		/// <summary>
		/// The server certificate.
		/// </summary>
		public Certificate ServerCertificate { get; internal set; }

        #endregion		

		/// <summary>
		/// Sets the parameters that control the SIP registration and identity of this endpoint.
		/// Parameters left null are not sent.
		/// </summary>
		/// <param name="sipAOR"> The SIP address of record</param>
		/// <param name="sipRegistrarURL"> The SIP Registrar URL</param>
		/// <param name="user">  Registrar login user</param>
		/// <param name="password"> Registrar password</param>
		/// <param name="registrationTimeout"> Registration timeout</param>
		/// <param name="failedRegistrationRetryTimeout"> Retry timeout after a failed registration</param>
		/// <param name="refreshPeriod"> Registration refresh period</param>
		/// <param name="bypassProxyForRegistration"> Whether to bypass the proxy for registration</param>
		/// <param name="savePassword"> Whether to save the password</param>
		/// <param name="privateKey"> The client private key</param>
		/// <param name="clientCertificate"> The client certificate</param>
		public void SetSIPRegistration(string sipAOR = null, string sipRegistrarURL = null,
			string user = null, string password = null,
			int? registrationTimeout = null, int? failedRegistrationRetryTimeout = null, int? refreshPeriod = null,
			bool? bypassProxyForRegistration = null, bool? savePassword = null,
			string privateKey = null, string clientCertificate = null,
			SuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			// Arguments left null are not sent, so the agent keeps its current value for each of
			// them.
			var request = new SIPRegistrationMethods.SetSIPRegistration
			{
				sipAOR = sipAOR,
				sipRegistrarURL = sipRegistrarURL,
				user = user,
				password = password,
				registrationTimeout = registrationTimeout,
				failedRegistrationRetryTimeout = failedRegistrationRetryTimeout,
				refreshPeriod = refreshPeriod,
				bypassProxyForRegistration = bypassProxyForRegistration,
				savePassword = savePassword,
				privateKey = privateKey,
				clientCertificate = clientCertificate,
			};
			// The local properties are not updated here; they reflect the agent's state once it is
			// reported back.
			SendRequest(request, onSuccess, onError);
		}
		
		/// <summary>
		/// Starts a registration attempt using the current parameters.
		/// </summary>
		public void RegisterNow(SuccessHandler onSuccess = null, ErrorHandler onError = null)
		{
			SendRequest(new SIPRegistrationMethods.RegisterNow(), onSuccess, onError);
		}

		#endregion // --- methods ---

		#region  --- parameters ---

		/// <summary>
		/// Whether registration messages bypass the outbound proxy.
		/// </summary>
		public bool BypassProxyForRegistration { get; internal set; }
		
		/// <summary>
		/// The client certificate.
		/// </summary>
		public Certificate ClientCertificate { get; internal set; }		

		
		/// <summary>
		/// The URI of the security token service.
		/// </summary>
		public string MSSecurityTokenServiceURI { get; internal set; }
		
		#endregion // --- parameters
    }
}
