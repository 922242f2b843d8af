using System;
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.NetworkingMethods
{
    // INetworking RMEP Method Calls

    [RmepPayload(request = "INetworking_SetSecureSIPDefaults")]
    public struct SetSecureSIPDefaults
    {
        /// <summary>
        /// Same settings as SetSecureSIPSettings, applied as the defaults.
        /// </summary>
        public int? secureSIPPort;
        public int? secureSIPTransport;
        public bool? enableBestEffortIncomingTLS;
        public bool? enableBestEffortOutgoingTLS;
    }
}
