using System;
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.NetworkingMethods
{
    // INetworking RMEP Method Calls

    [RmepPayload(request = "INetworking_SetSIPDefaults")]
    public struct SetSIPDefaults
    {
        /// <summary>
        /// Same settings as SetSIPSettings; the last field is spelled maximumSIPRequestSizeForUDP
        /// here.
        /// </summary>
        public string sipDisplayName;
        public int? sipPort;
        public int? sipTransport;
        public int? maximumSIPRequestSizeForUDP;
    }
}
