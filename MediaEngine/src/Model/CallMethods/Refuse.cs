/*
 * Request payload naming by CallID the call to refuse.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_Refuse")]
    public struct Refuse
    {
        public string CallID;
    }
}
