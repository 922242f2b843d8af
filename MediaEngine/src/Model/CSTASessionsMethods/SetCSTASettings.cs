/*
 * Request payload with a single CSTAEnable flag; left unset, the flag is false.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionsMethods
{
    [RmepPayload(request = "ICSTASessions_SetCSTASettings")]
    public struct SetCSTASettings
    {
        public bool CSTAEnable;
    }
}
