/*
 * Outgoing counterpart of the incoming presentation notification, with the same call ID, state and
 * reason fields.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallEvents
{
    [RmepPayload(notify = "ICallEvents_OnOutgoingPresentationState")]
    public struct OnOutgoingPresentationState
    {
        public string call_CallID;
        public DVPresentationState presentationState;
        public DVPresentationReasonCode reasonCode;
    }
}
