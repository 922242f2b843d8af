/*
 * Request payload naming by CallID the call to resume.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_Resume")]
    public struct Resume
    {
        public string CallID;
    }
}
