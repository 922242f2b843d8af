using System;
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.WindowHandlesEvents
{
    /// <summary>
    /// Names the window handle that was added.
    /// </summary>
    [RmepPayload(notify = "IWindowHandlesEvents_OnWindowHandleAdded")]
    public struct OnWindowHandleAdded
    {
        public IntPtr WindowHandle;
    }
}
