/*
 * Mirrors four boolean debug switches of the engine. Each switch has a backing field, a property
 * whose internal setter lets the library load the engine's value without sending a request, and a
 * Set method that writes the field and then sends a one-field request. The properties therefore
 * show what was last requested or loaded, not what the engine confirmed.
 */
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    /// <summary>
    /// Debug switches of the engine's input loudness processing. Each setter stores the value
    /// locally before the request is sent, as the other facades do.
    /// </summary>
    public class DebugMediaControls : RmepObject
    {
        public DebugMediaControls(Endpoint owner)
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

        public Endpoint Owner { get; internal set; }

        private bool _echoSuppression;
        public bool EchoSuppression { get { return _echoSuppression; } internal set { _echoSuppression = value; } }
        public void SetEchoSuppression(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // Nothing here restores the previous value when onError runs, so after a refused
            // request EchoSuppression still reads the requested value.
            _echoSuppression = value;
            SendRequest(new DebugMediaControlsMethods.SetEchoSuppression { EchoSuppression = value }, onSuccess, onError);
        }

        private bool _noiseSuppression;
        public bool NoiseSuppression { get { return _noiseSuppression; } internal set { _noiseSuppression = value; } }
        public void SetNoiseSuppression(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            _noiseSuppression = value;
            SendRequest(new DebugMediaControlsMethods.SetNoiseSuppression { NoiseSuppression = value }, onSuccess, onError);
        }

        private bool _AGC;
        public bool AGC { get { return _AGC; } internal set { _AGC = value; } }
        public void SetAGC(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // Each setter sends its own request, so changing all four switches takes four separate
            // requests.
            _AGC = value;
            SendRequest(new DebugMediaControlsMethods.SetAGC { AGC = value }, onSuccess, onError);
        }

        private bool _justEchoCancellation;
        public bool JustEchoCancellation { get { return _justEchoCancellation; } internal set { _justEchoCancellation = value; } }
        public void SetJustEchoCancellation(bool value, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            _justEchoCancellation = value;
            SendRequest(new DebugMediaControlsMethods.SetJustEchoCancellation { JustEchoCancellation = value }, onSuccess, onError);
        }
    }
}
