/*
 * Request payload setting the debug logging configuration as a single string.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.DebugLoggingMethods
{
    [RmepPayload(request = "IDebugLogging_Configuration")]
    public struct SetConfiguration
    {
        public string Configuration;
    }
}
