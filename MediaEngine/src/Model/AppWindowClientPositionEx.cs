/*
 * Extended client-position request. It has the same window fields plus monitor and parent window
 * edges, under the same request name. WindowTracking.SetAppWindowClientPosition picks it when
 * CheckVersion("2.4", null) passes, and the shorter struct otherwise.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model
{
    [RmepPayload(request = "WindowsMonitoring_AppWindowClientPosition")]
    public struct AppWindowClientPositionEx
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
