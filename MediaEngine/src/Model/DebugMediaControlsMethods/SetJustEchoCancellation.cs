/*
 * Request payload with one flag for echo cancellation alone in the debug media controls.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.DebugMediaControlsMethods
{
    [RmepPayload(request = "IDebugMediaControls_JustEchoCancellation")]
    public struct SetJustEchoCancellation
    {
        public bool JustEchoCancellation;
    }
}
