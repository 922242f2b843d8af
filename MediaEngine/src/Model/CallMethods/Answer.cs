/*
 * Request payload naming by CallID the call to answer.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_Answer")]
    public struct Answer
    {
        public string CallID;
    }
}
