using System;
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.NetworkingMethods
{
    // INetworking RMEP Method Calls

    [RmepPayload(request = "INetworking_SetSIPUserAgent")]
    public struct SetSIPUserAgent
    {
        /// <summary>
        /// Null leaves the user agent string unspecified.
        /// </summary>
        public string sipUserAgent;
    }
}
