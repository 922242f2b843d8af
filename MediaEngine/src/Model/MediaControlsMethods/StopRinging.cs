using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.MediaControlsMethods
{
    /// <summary>
    /// Stops playing the ringtone.
    /// </summary>
    [RmepPayload(request = "IMediaControls_StopRinging")]
    public struct StopRinging
    {
    }
}
