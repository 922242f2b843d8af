using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.LicensingMethods
{
    /// <summary>
    /// Starts the trial licence period.
    /// </summary>
    [RmepPayload(request = "ILicensing_StartTrialPeriod")]
    public struct StartTrialPeriod
    {
    }
}
