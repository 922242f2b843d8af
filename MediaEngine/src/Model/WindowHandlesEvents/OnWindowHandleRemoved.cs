using System;
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.WindowHandlesEvents
{
    /// <summary>
    /// Names the window handle that was removed.
    /// </summary>
    [RmepPayload(notify = "IWindowHandlesEvents_OnWindowHandleRemoved")]
    public struct OnWindowHandleRemoved
    {
        public IntPtr WindowHandle;
    }
}
