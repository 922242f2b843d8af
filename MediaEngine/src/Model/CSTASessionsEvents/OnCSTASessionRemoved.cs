/*
 * Notification payload naming a removed CSTA session by call ID alone, without its attributes.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionsEvents
{
    [RmepPayload(notify = "ICSTASessionsEvents_OnCSTASessionRemoved")]
    public struct OnCSTASessionRemoved
    {
        public string cstaSession_CallID;
    }
}
