/*
 * Request payload asking for a CSTA session tied to the existing call named by call_CallID.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionsMethods
{
    [RmepPayload(request = "ICSTASessions_CreateCSTASessionForCall")]
    public struct CreateCSTASessionForCall
    {
        public string call_CallID;
    }
}
