/*
 * Reply payload for Version_Request, giving the Media Engine version string and the numeric major
 * and minor.
 */
using MediaEngine.JsonRpc;
using MediaEngine.RMEP;
using Newtonsoft.Json;
using Microsoft.Win32;
using MediaEngine.Utils;
using MediaEngine.Logging;

namespace MediaEngine.Model
{
    [RmepPayload(reply = "Version_Request")]
    public class VersionReply
    {
        public string MediaEngineVersion;

        public int major;
        public int minor;
    }
}
