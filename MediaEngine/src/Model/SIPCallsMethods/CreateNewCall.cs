using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallsMethods
{
    /// <summary>
    /// Creates an outgoing SIP call; the reply returns the new CallID.
    /// </summary>
    [RmepPayload(request = "ISIPCalls_CreateNewCall")]
    public struct CreateNewCall
    {
        public string remoteURI;
        public string remoteDisplayName;
        public string remoteContact;
    }
}
