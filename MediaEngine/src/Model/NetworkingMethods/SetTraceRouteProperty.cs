using System;
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.NetworkingMethods
{
    // INetworking RMEP Method Calls

    [RmepPayload(request = "INetworking_TraceRouteProperty")]
    public struct SetTraceRouteProperty
    {
        /// <summary>
        /// Wire name drops the "Set" prefix.
        /// </summary>
        public bool TraceRouteProperty;
    }
}
