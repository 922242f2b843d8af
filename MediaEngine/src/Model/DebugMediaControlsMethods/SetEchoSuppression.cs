/*
 * Request payload switching echo suppression in the debug media controls with one flag.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.DebugMediaControlsMethods
{
    [RmepPayload(request = "IDebugMediaControls_EchoSuppression")]
    public struct SetEchoSuppression
    {
        public bool EchoSuppression;
    }
}
