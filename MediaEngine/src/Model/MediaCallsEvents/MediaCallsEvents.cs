/*
 * Notifications for the call collection: creation sends the full MediaCallAttributes of the new
 * call, while removal sends only its call_CallID.
 */
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.MediaCallsEvents
{
    // IMediaCalls RMEP Events

    [RmepPayload(notify = "IMediaCallsEvents_OnCallCreated")]
    public struct OnCallCreated
    {
        public MediaCallAttributes call;
    }

    [RmepPayload(notify = "IMediaCallsEvents_OnCallRemoved")]
    public struct OnCallRemoved
    {
        public string call_CallID;
    }

}
