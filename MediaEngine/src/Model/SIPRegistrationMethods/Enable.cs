using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPRegistrationMethods
{
    /// <summary>
    /// Enables automatic SIP registration.
    /// </summary>
    [RmepPayload(request = "ISIPRegistration_Enable")]
    public struct Enable
    {
    }
}
