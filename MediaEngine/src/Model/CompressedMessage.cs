/*
 * Notification payload carrying one compressed log message string, serialized under the JSON key
 * TERMINAL_COMPRESSED_LOG_MESSAGE.
 */
using MediaEngine.JsonRpc;
using MediaEngine.RMEP;
using Newtonsoft.Json;
using Microsoft.Win32;
using MediaEngine.Utils;
using MediaEngine.Logging;

namespace MediaEngine.Model
{
    [RmepPayload(notify = "Terminal_Compressed_Log_Message")]
    internal class CompressedMessage
    {
        [JsonProperty(PropertyName = "TERMINAL_COMPRESSED_LOG_MESSAGE")]
        public string message;
    }
}
