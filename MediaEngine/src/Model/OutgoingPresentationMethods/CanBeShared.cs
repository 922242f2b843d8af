using System;
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.OutgoingPresentationMethods
{
    /// <summary>
    /// Asks whether the window hWnd can be shared; the answer is in CanBeSharedReply.
    /// </summary>
    [RmepPayload(request = "IOutgoingPresentation_CanBeShared")]
    public struct CanBeShared
    {
        public string CallID;
        public IntPtr hWnd;
    }
}
