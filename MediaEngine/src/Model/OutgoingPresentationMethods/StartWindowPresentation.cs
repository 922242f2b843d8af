using System;
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.OutgoingPresentationMethods
{
    /// <summary>
    /// Shares the window hWnd in the call that CallID names.
    /// </summary>
    [RmepPayload(request = "IOutgoingPresentation_StartWindowPresentation")]
    public struct StartWindowPresentation
    {
        public string CallID;
        public IntPtr hWnd;
    }
}
