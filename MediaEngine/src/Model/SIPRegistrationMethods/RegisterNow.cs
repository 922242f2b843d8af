using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPRegistrationMethods
{
    /// <summary>
    /// Starts a registration attempt with the current parameters.
    /// </summary>
    [RmepPayload(request = "ISIPRegistration_RegisterNow")]
    public struct RegisterNow
    {
    }
}
