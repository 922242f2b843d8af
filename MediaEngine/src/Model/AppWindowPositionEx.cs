/*
 * Extended position request that adds monitor and parent window edges, under the same request name
 * as AppWindowPosition. WindowTracking.SetAppWindowPosition sends it only when CheckVersion("2.4",
 * null) passes.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model
{
    [RmepPayload(request = "WindowsMonitoring_AppWindowPosition")]
    public struct AppWindowPositionEx
    {
        public long VideoWindowHandle;
        public int VideoWindowLeft;
        public int VideoWindowTop;
        public int VideoWindowRight;
        public int VideoWindowBottom;
        public string VideoWindowRegionData;
        public int ScreenLeft;
        public int ScreenTop;
        public int ScreenRight;
        public int ScreenBottom;
        public int ParentWindowLeft;
        public int ParentWindowTop;
        public int ParentWindowRight;
        public int ParentWindowBottom;
    }
}
