/*
 * Request payload naming by CallID the call to park.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_Park")]
    public struct Park
    {
        public string CallID;
    }
}
