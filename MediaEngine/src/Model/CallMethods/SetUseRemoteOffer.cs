/*
 * Request payload setting the UseRemoteOffer flag on the call named by CallID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_UseRemoteOffer")]
    public struct SetUseRemoteOffer
    {
        public string CallID;
        public bool UseRemoteOffer;
    }
}
