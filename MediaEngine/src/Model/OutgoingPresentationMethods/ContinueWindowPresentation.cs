using System;
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.OutgoingPresentationMethods
{
    /// <summary>
    /// Separate request from StartWindowPresentation with the same hWnd argument.
    /// </summary>
    [RmepPayload(request = "IOutgoingPresentation_ContinueWindowPresentation")]
    public struct ContinueWindowPresentation
    {
        public string CallID;
        public IntPtr hWnd;
    }
}
