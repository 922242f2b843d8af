using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferencesMethods
{
    /// <summary>
    /// Removes finished conferences; OnConferenceRemoved follows for each one.
    /// </summary>
    [RmepPayload(request = "IConferences_RemoveFinishedConferences")]
    public struct RemoveFinishedConferences
    {
    }
}
