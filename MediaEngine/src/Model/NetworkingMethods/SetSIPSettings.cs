using System;
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.NetworkingMethods
{
    // INetworking RMEP Method Calls

    [RmepPayload(request = "INetworking_SetSIPSettings")]
    public struct SetSIPSettings
    {
        /// <summary>
        /// sipTransport is a plain int carrying a DVSIPTransport value; null leaves a setting
        /// unspecified.
        /// </summary>
        public string sipDisplayName;
        public int? sipPort;
        public int? sipTransport;
        public int? maximumSipRequestSizeForUDP;
    }
}
