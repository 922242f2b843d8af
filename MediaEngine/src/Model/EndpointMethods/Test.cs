/*
 * Request payload carrying a test identifier and its arguments as strings.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointMethods
{
    [RmepPayload(request = "IEndpoint_Test")]
    public struct Test
    {
        public string testID;
        public string testArgs;
    }
}
