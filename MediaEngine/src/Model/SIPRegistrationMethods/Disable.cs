using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.SIPRegistrationMethods
{
    /// <summary>
    /// Disables automatic SIP registration.
    /// </summary>
    [RmepPayload(request = "ISIPRegistration_Disable")]
    public struct Disable
    {
    }
}
