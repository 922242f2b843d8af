/*
 * Request payload switching noise suppression in the debug media controls with one flag.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.DebugMediaControlsMethods
{
    [RmepPayload(request = "IDebugMediaControls_NoiseSuppression")]
    public struct SetNoiseSuppression
    {
        public bool NoiseSuppression;
    }
}
