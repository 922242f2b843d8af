using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallsMethods
{
    /// <summary>
    /// Reply paired with ISIPCalls_CreateNewCall by the shared message name.
    /// </summary>
    [RmepPayload(reply = "ISIPCalls_CreateNewCall")]
    public struct CreateNewCallReply
    {
        public string CallID;
    }
}
