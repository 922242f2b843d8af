/*
 * Request payload writing one log message with a log level and a category.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.DebugLoggingMethods
{
    [RmepPayload(request = "IDebugLogging_Log")]
    public struct Log
    {
        public DVLogLevel level;
        public string category;
        public string message;
    }
}
