/*
 * Notification payload wrapping the attributes of a created CSTA session in one field.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionsEvents
{
    [RmepPayload(notify = "ICSTASessionsEvents_OnCSTASessionCreated")]
    public struct OnCSTASessionCreated
    {
        public CSTASessionAttributes cstaSession;
    }
}
