/*
 * Notification payload for terminal connection status: a status string plus seamless-mode and
 * quote-JSON-names flags. Each field is mapped to an upper-case JSON key rather than its C# name.
 */
using MediaEngine.JsonRpc;
using MediaEngine.RMEP;
using Newtonsoft.Json;
using Microsoft.Win32;
using MediaEngine.Utils;
using MediaEngine.Logging;

namespace MediaEngine.Model
{
    [RmepPayload(notify = "Terminal_ConnectionStatus")]
    internal class TerminalConnectionStatus
    {
        [JsonProperty(PropertyName = "TERMINAL_CONNECTION_STATUS")]
        public string connectionStatus;

        [JsonProperty(PropertyName = "SEAMLESS_MODE_FLAG")]
        public bool seamlessMode;

        [JsonProperty(PropertyName = "QUOTE_JSON_NAMES_FLAG")]
        public bool quoteJsonNames;
    }
}
