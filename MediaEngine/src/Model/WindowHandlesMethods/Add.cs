using System;
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.WindowHandlesMethods
{
    /// <summary>
    /// Asks the engine to add a video window handle.
    /// </summary>
    [RmepPayload(request = "IWindowHandles_Add")]
    public struct Add
    {
        public IntPtr WindowHandle;
    }
}
