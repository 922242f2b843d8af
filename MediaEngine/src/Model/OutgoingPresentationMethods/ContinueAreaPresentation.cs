using System;
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.OutgoingPresentationMethods
{
    /// <summary>
    /// Separate request from StartAreaPresentation with the same area arguments.
    /// </summary>
    [RmepPayload(request = "IOutgoingPresentation_ContinueAreaPresentation")]
    public struct ContinueAreaPresentation
    {
        public string CallID;
        public IntPtr hWnd;
        public int nLeftTopX;
        public int nLeftTopY;
        public int nAreaWidth;
        public int nAreaHeight;
    }
}
