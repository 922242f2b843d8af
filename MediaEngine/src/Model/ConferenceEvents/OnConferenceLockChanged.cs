/*
 * Notification payload for a conference lock change, giving the conference ID, the new lock value
 * and a reason code.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceEvents
{
    [RmepPayload(notify = "IConferenceEvents_OnConferenceLockChanged")]
    public struct OnConferenceLockChanged
    {
        public string conference_ID;
        public bool newLockValue;
        public DVConferenceLockReasonCode reasonCode;
    }
}
