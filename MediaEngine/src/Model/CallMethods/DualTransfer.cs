/*
 * Request payload naming a call plus two pairs of target URL and display name, one plain and one
 * prefixed their.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_DualTransfer")]
    public struct DualTransfer
    {
        public string CallID;
        public string targetURL;
        public string targetDisplayName;
        public string theirTargetURL;
        public string theirTargetDisplayName;
    }
}
