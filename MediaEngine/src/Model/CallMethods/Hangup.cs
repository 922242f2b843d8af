/*
 * Request payload naming by CallID the call to hang up.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_Hangup")]
    public struct Hangup
    {
        public string CallID;
    }
}
