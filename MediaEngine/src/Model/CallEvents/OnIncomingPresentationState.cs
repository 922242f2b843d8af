/*
 * Notification payload for a call's incoming presentation, giving its new presentation state and
 * reason code.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallEvents
{
    [RmepPayload(notify = "ICallEvents_OnIncomingPresentationState")]
    public struct OnIncomingPresentationState
    {
        public string call_CallID;
        public DVPresentationState presentationState;
        public DVPresentationReasonCode reasonCode;
    }
}
