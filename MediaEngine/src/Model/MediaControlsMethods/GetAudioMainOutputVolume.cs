using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.MediaControlsMethods
{
    /// <summary>
    /// The volume comes back in GetAudioMainOutputVolumeReply.
    /// </summary>
    [RmepPayload(request = "IMediaControls_GetAudioMainOutputVolume")]
    public struct GetAudioMainOutputVolume
    {
    }
}
