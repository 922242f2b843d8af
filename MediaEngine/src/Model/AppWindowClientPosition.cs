/*
 * Request payload with the video window handle, its four edges and its region data. WindowTracking
 * sends this form when CheckVersion("2.4", null) fails.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model
{
    [RmepPayload(request = "WindowsMonitoring_AppWindowClientPosition")]
    public struct AppWindowClientPosition
    {
        public long VideoWindowHandle;
        public int VideoWindowLeft;
        public int VideoWindowTop;
        public int VideoWindowRight;
        public int VideoWindowBottom;
        public string VideoWindowRegionData;
    }
}
