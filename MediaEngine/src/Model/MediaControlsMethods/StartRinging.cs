using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.MediaControlsMethods
{
    /// <summary>
    /// Starts playing the ringtone.
    /// </summary>
    [RmepPayload(request = "IMediaControls_StartRinging")]
    public struct StartRinging
    {
    }
}
