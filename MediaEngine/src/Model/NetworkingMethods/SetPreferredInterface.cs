using System;
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.NetworkingMethods
{
    // INetworking RMEP Method Calls

    [RmepPayload(request = "INetworking_SetPreferredInterface")]
    public struct SetPreferredInterface
    {
        /// <summary>
        /// Every field is nullable; servers and domain are accepted from version 2.1 on.
        /// </summary>
        public string preferredInterface;
        public bool? useOtherInterfacesIfPreferredNotAvailable;
        public string serversForPreferredInterface;
        public string domainForPreferredInterface;
    }
}
