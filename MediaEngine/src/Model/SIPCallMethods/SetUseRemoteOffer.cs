/*
 * Sets the call's UseRemoteOffer flag; its wire name ISIPCall_UseRemoteOffer drops the Set prefix.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallMethods
{
    [RmepPayload(request = "ISIPCall_UseRemoteOffer")]
    public struct SetUseRemoteOffer
    {
        public string CallID;
        public bool UseRemoteOffer;
    }
}
