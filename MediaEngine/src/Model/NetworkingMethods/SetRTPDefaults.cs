using System;
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.NetworkingMethods
{
    // INetworking RMEP Method Calls

    [RmepPayload(request = "INetworking_SetRTPDefaults")]
    public struct SetRTPDefaults
    {
        /// <summary>
        /// Same settings as SetRTP, applied as the defaults.
        /// </summary>
        public int? firstRTPPort;
        public int? lastRTPPort;
        public int? maximumRTPPacketSize;
        public int? audioTOS;
        public int? videoTOS;
        public int? rtcpTOS;
    }
}
