/*
 * Request payload setting a call's minimum transmit bitrate, a plain int where zero and unset look
 * alike.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_MinimumTransmitBitrate")]
    public struct SetMinimumTransmitBitrate
    {
        public string CallID;
        public int MinimumTransmitBitrate;
    }
}
