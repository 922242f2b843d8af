using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.MediaPlaybackManagerMethods
{
    /// <summary>
    /// Carries no fields; the reply returns the ID of the new playback.
    /// </summary>
    [RmepPayload(request = "IMediaPlaybackManager_CreateMediaPlayback")]
    public struct CreateMediaPlayback
    {
    }
}
