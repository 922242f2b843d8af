using System;
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.WindowHandlesMethods
{
    /// <summary>
    /// Asks the engine to remove a video window handle.
    /// </summary>
    [RmepPayload(request = "IWindowHandles_Remove")]
    public struct Remove
    {
        public IntPtr WindowHandle;
    }
}
