/*
 * Exposes the engine's debug log through RmepObject requests. SetConfiguration stores the
 * configuration locally and then sends it, while Log forwards one line with its level and category
 * and stores nothing.
 */
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    /// <summary>
    /// The engine's debug log: its configuration and lines written into it by the client.
    /// </summary>
    public class DebugLogging : RmepObject
    {
        public DebugLogging(MediaEngineLibrary owner)
        {
            Owner = owner;
        }

        internal void OnCreated()
        {
        }

        internal void OnRemoved()
        {
            RemoveFromGlobalRegistries();
        }

        public MediaEngineLibrary Owner { get; internal set; }

        private string _configuration;
        public string Configuration { get { return _configuration; } internal set { _configuration = value; } }
        public void SetConfiguration(string value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // The value is stored before sending, and nothing here restores it when onError runs,
            // so Configuration shows the requested value even if the engine refused it.
            _configuration = value;
            SendRequest(new DebugLoggingMethods.SetConfiguration { Configuration = value }, onSuccess, onError);
        }

        public void Log(DVLogLevel level, string category, string message, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // Each call sends one request; the line is not kept locally.
            SendRequest(new DebugLoggingMethods.Log { level = level, category = category, message = message }, onSuccess, onError);
        }
    }
}
