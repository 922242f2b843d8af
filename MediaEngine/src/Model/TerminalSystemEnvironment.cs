/*
 * Notification payload for OnTerminalSystemEnvironmentSet, carrying a system environment string
 * and a QoE endpoint line, each under its own JSON key.
 */
using MediaEngine.JsonRpc;
using MediaEngine.RMEP;
using Newtonsoft.Json;
using Microsoft.Win32;
using MediaEngine.Utils;
using MediaEngine.Logging;

namespace MediaEngine.Model
{
    [RmepPayload(notify = "IEndpointEvents_OnTerminalSystemEnvironmentSet")]
    internal class TerminalSystemEnvironment
    {
        [JsonProperty(PropertyName = "TerminalSystemEnvironment")]
        public string systemEnvironment;

        [JsonProperty(PropertyName = "QoeXmlEndpointLine")]
        public string qoeEndpointLine;
    }
}
