using System;
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.OutgoingPresentationMethods
{
    /// <summary>
    /// The area is a top-left corner plus a width and height; the values are not checked here.
    /// </summary>
    [RmepPayload(request = "IOutgoingPresentation_StartAreaPresentation")]
    public struct StartAreaPresentation
    {
        public string CallID;
        public IntPtr hWnd;
        public int nLeftTopX;
        public int nLeftTopY;
        public int nAreaWidth;
        public int nAreaHeight;
    }
}
