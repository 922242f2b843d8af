using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallMethods
{
    /// <summary>
    /// Parks the SIP call; OnCallState reports ParkOrbit and ParkRetriever.
    /// </summary>
    [RmepPayload(request = "ISIPCall_Park")]
    public struct Park
    {
        public string CallID;
    }
}
