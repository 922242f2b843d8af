/*
 * Request payload with a single AGC flag for the debug media controls.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.DebugMediaControlsMethods
{
    [RmepPayload(request = "IDebugMediaControls_AGC")]
    public struct SetAGC
    {
        public bool AGC;
    }
}
