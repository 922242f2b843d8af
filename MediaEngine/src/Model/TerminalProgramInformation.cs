/*
 * Notification payload for OnTerminalProgramInformationSet, carrying one program information
 * string under the JSON key TerminalProgramInformation.
 */
using MediaEngine.JsonRpc;
using MediaEngine.RMEP;
using Newtonsoft.Json;
using Microsoft.Win32;
using MediaEngine.Utils;
using MediaEngine.Logging;

namespace MediaEngine.Model
{
    [RmepPayload(notify = "IEndpointEvents_OnTerminalProgramInformationSet")]
    internal class TerminalProgramInformation
    {
        [JsonProperty(PropertyName = "TerminalProgramInformation")]
        public string programInformation;
    }
}
