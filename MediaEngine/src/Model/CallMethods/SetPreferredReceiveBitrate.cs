/*
 * Request payload setting a call's preferred receive bitrate, a plain int where zero and unset
 * look alike.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_PreferredReceiveBitrate")]
    public struct SetPreferredReceiveBitrate
    {
        public string CallID;
        public int PreferredReceiveBitrate;
    }
}
