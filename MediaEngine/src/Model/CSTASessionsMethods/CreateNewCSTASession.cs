/*
 * Request payload asking for a new CSTA session toward CSTARemoteUrl.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CSTASessionsMethods
{
    [RmepPayload(request = "ICSTASessions_CreateNewCSTASession")]
    public struct CreateNewCSTASession
    {
        public string CSTARemoteUrl;
    }
}
