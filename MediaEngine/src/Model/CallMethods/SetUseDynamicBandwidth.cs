/*
 * Request payload setting the UseDynamicBandwidth flag on the call named by CallID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_UseDynamicBandwidth")]
    public struct SetUseDynamicBandwidth
    {
        public string CallID;
        public bool UseDynamicBandwidth;
    }
}
