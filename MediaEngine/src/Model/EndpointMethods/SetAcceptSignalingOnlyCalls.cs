/*
 * Request payload with one flag setting whether the endpoint accepts signaling-only calls.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointMethods
{
    [RmepPayload(request = "IEndpoint_AcceptSignalingOnlyCalls")]
    public struct SetAcceptSignalingOnlyCalls
    {
        public bool AcceptSignalingOnlyCalls;
    }
}
