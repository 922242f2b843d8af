/*
 * Request payload naming by CallID the call to put on hold.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_Hold")]
    public struct Hold
    {
        public string CallID;
    }
}
