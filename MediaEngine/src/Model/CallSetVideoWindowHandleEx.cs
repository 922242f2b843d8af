/*
 * Request payload for IMediaCall_VideoWindowHandle. SetVideoWindowHandleEx fills it with the call
 * ID and both handles, widened via ToInt64.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model
{
    [RmepPayload(request = "IMediaCall_VideoWindowHandle")]
    public struct CallSetVideoWindowHandleEx
    {
        public string CallID;
        public long VideoWindowHandle;
        public long VideoWindowParent;
    }
}
