/*
 * Notification payload named ISIPCallEvents_OnCallState. Alongside the SDP, it reports the call's
 * state, its current and next mode, the reason code and SIP result code, and the call attributes.
 * It also carries the UseRemoteOffer flag, the transfer target's URL and display name, and the
 * park orbit and retriever.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPCallEvents
{
    /// <summary>
    /// SIP call-state notification; it also carries the current offer and answer SDP.
    /// </summary>
    [RmepPayload(notify = "ISIPCallEvents_OnCallState")]
    public struct OnCallState
    {
        public string call_CallID;
        public DVCallState nState;
        public DVCallMode nMode;
        public DVCallMode nNextMode;
        public DVCallReasonCode reasonCode;
        public int sipResultCode;
        public string CurrentOffer;
        public string CurrentAnswer;
        public CallInfo callInfo;
        public bool LyncEmergencyCall;
        public bool UseRemoteOffer;
        public string TransferTargetURL;
        public string TransferTargetDisplayName;
        public string ParkOrbit;
        public string ParkRetriever;
    }
}
