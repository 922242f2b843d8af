using System;
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.NetworkingMethods
{
    // INetworking RMEP Method Calls

    [RmepPayload(request = "INetworking_SetSIPProxy")]
    public struct SetSIPProxy
    {
        public DVSIPProxyMode? sipProxyMode;
        public string sipProxy;
        public string alternativeSipProxy;
        public string sipProxyUser;
        /// <summary>
        /// Carries the proxy password in a plain string, so do not log this payload.
        /// </summary>
        public string sipProxyPassword;
        public bool? savePassword;
    }
}
