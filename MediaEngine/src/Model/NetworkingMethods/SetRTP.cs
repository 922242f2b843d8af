using System;
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.NetworkingMethods
{
    // INetworking RMEP Method Calls

    [RmepPayload(request = "INetworking_SetRTP")]
    public struct SetRTP
    {
        /// <summary>
        /// Port range, packet size and TOS values; null leaves a setting unspecified.
        /// </summary>
        public int? firstRTPPort;
        public int? lastRTPPort;
        public int? maximumRTPPacketSize;
        public int? audioTOS;
        public int? videoTOS;
        public int? rtcpTOS;
    }
}
