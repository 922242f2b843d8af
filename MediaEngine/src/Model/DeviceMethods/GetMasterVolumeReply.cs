/*
 * Reply to IDevice_GetMasterVolume holding the volume as a single int.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.DeviceMethods
{
    [RmepPayload(reply = "IDevice_GetMasterVolume")]
    public struct GetMasterVolumeReply
    {
        public int GetMasterVolume;
    }
}
