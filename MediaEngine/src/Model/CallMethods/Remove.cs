/*
 * Request payload naming by CallID the call to remove.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_Remove")]
    public struct Remove
    {
        public string CallID;
    }
}
