/*
 * Message payloads for incoming presentations, each tagged by RmepPayload with a request name and
 * naming its call in CallID.
 */
using System;
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.IncomingPresentationMethods
{
    // IIncomingPresentation RMEP Method Calls

    [RmepPayload(request = "IIncomingPresentation_StopPresentation")]
    public struct StopPresentation
    {
        public string CallID;
    }

    [RmepPayload(request = "IIncomingPresentation_VideoWindowHandle")]
    public struct SetVideoWindowHandle
    {
        public string CallID;
        public IntPtr VideoWindowHandle;
    }
}
