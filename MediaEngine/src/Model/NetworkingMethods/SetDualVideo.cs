/*
 * Dual-video request whose two Boolean? fields can each be null as well as true or false.
 */
using System;
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.NetworkingMethods
{
    // INetworking RMEP Method Calls

    [RmepPayload(request = "INetworking_SetDualVideo")]
    public struct SetDualVideo
    {
        public Boolean? enablePeltaNoDualVideo;
        public Boolean? favorPrimaryVideo;
    }
}
