/*
 * Request payload naming a call and the DTMF digit to send on it.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_SendDTMFTone")]
    public struct SendDTMFTone
    {
        public string CallID;
        public DTMFDigit digit;
    }
}
