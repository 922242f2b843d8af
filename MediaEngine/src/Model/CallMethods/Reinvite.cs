/*
 * Request payload naming by CallID the call to reinvite.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_Reinvite")]
    public struct Reinvite
    {
        public string CallID;
    }
}
