/*
 * Builds an audio player device whose device info points at a file instead of a hardware device.
 */
using SFB.MediaManagerEx;

namespace SFBConnector
{
    class MediaPlayerDeviceExImpl : MediaDeviceExImpl
    {
        public MediaPlayerDeviceExImpl(MediaPlatformExImpl mPlatform, string fileSource)
            : base(mPlatform, null)
        {
            var player = new MediaPlayerDeviceInfoExImpl(fileSource);
            // Description and display name join the path and the info's DeviceId, for example
            // "MediaPlayerDeviceExImpl tone.wav " followed by the id.
            player.Description = "MediaPlayerDeviceExImpl " + fileSource + " " + player.DeviceId.ToString();
            player.DisplayName = "MediaPlayerDeviceExImpl " + fileSource + " " + player.DeviceId.ToString();
            player.MediaType = MM_EX_MEDIA_TYPE.MM_EX_MT_AUDIO;
            player.PlayerDevice = true;

            // The base constructor was given no device, so the info built here is attached
            // afterwards.
            MediaDeviceInfoEx = player;
        }
    }
}
