/*
 * Holds the SOCKS proxy settings of a Networking owner: an enabled flag, a server address and a
 * port. Each has an internal setter for code in the assembly. Each also has a public Set method
 * that stores the value locally and then passes a SOCKSProxyMethods request to SendRequest with
 * optional callbacks.
 */
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    public class SOCKSProxy : RmepObject
    {
        public
        SOCKSProxy(
            Networking owner
        )
        {
            this.Owner = owner;
        }
        
        internal void OnCreated()
        {
        }

        public Networking Owner
        {
            get; internal set;
        }


        internal void OnRemoved()
        {
            RemoveFromGlobalRegistries();
        }


        /// <summary>
        /// Each Set method below writes its field before sending, so the getters report the
        /// requested value even if onError later fires.
        /// </summary>
        private bool _enabled;

        public bool Enabled
        {
            get { return _enabled; }
            internal set { _enabled = value; }
        }

        public void SetEnabled(
            bool value
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            _enabled = value;
            SendRequest(
                new SOCKSProxyMethods.SetEnabled()
                {
                    Enabled = value,
                }
                , onSuccess
                , onError
            );
        }


        private string _serverAddress;

        public string ServerAddress
        {
            get { return _serverAddress; }
            internal set { _serverAddress = value; }
        }

        /// <summary>
        /// A null address is stored and sent as null, with no format check.
        /// </summary>
        public void SetServerAddress(
            string value
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            _serverAddress = value;
            SendRequest(
                new SOCKSProxyMethods.SetServerAddress()
                {
                    ServerAddress = value,
                }
                , onSuccess
                , onError
            );
        }


        private int _serverPort;

        public int ServerPort
        {
            get { return _serverPort; }
            internal set { _serverPort = value; }
        }

        /// <summary>
        /// The port is forwarded without a range check, so 0 or 70000 reaches the request
        /// unchanged.
        /// </summary>
        public void SetServerPort(
            int value
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            _serverPort = value;
            SendRequest(
                new SOCKSProxyMethods.SetServerPort()
                {
                    ServerPort = value,
                }
                , onSuccess
                , onError
            );
        }
    }
}
