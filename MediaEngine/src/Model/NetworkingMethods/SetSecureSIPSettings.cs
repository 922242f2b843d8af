using System;
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.NetworkingMethods
{
    // INetworking RMEP Method Calls

    [RmepPayload(request = "INetworking_SetSecureSIPSettings")]
    public struct SetSecureSIPSettings
    {
        /// <summary>
        /// secureSIPTransport is a plain int carrying a DVSIPSecureTransport value; null leaves a
        /// setting unspecified.
        /// </summary>
        public int? secureSIPPort;
        public int? secureSIPTransport;
        public bool? enableBestEffortIncomingTLS;
        public bool? enableBestEffortOutgoingTLS;
    }
}
