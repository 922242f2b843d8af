/*
 * Request payload setting a call's AllowVideo flag; the RMEP name lacks the Set prefix.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_AllowVideo")]
    public struct SetAllowVideo
    {
        public string CallID;
        public bool AllowVideo;
    }
}
