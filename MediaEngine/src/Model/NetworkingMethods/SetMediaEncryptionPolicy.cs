using System;
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.NetworkingMethods
{
    // INetworking RMEP Method Calls

    [RmepPayload(request = "INetworking_MediaEncryptionPolicy")]
    public struct SetMediaEncryptionPolicy
    {
        /// <summary>
        /// Wire name drops the "Set" prefix.
        /// </summary>
        public DVMediaEncryptionPolicy MediaEncryptionPolicy;
    }
}
