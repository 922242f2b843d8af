/*
 * Audio device description that adds audio-specific flags and a volume to the shared device info.
 * The model-device constructor copies the two default-device flags, and SetVolume rescales the
 * engine's volume into the wider range stored in Volume.
 */
using MediaEngine.Logging;
using MediaEngine.Model;


namespace SFBConnector
{
    class MediaAudioDeviceInfoExImpl : MediaDeviceInfoExImpl, SFB.MediaManagerEx.IMediaAudioDeviceInfoEx
    {
        public SFB.MediaManagerEx.MM_EX_AUDIO_DEVICE_TYPE AudioDeviceType { get; set; }

        public bool AudioRoutingCapable { get; set; }

        private static Logger logger = new Logger(typeof(MediaAudioDeviceInfoExImpl));

        public int Volume { get; set; }

        public bool DefaultAudioDevice { get; set; }

        public bool DefaultCommunicationDevice { get; set; }

        /// <summary>
        /// Multiplying before dividing keeps integer truncation to the last step: 50 gives
        /// 50*65535/100 = 32767, 100 gives 65535, and 0 gives 0.
        /// </summary>
        public override void SetVolume(int mediaengineVolume)
        {
            //Map 0-100 back to 0-65535.
            int lyncVolume = mediaengineVolume * 65535 / 100;
            Volume = lyncVolume;
            logger.Debug("SetVolume, MediaEngine volume: " + mediaengineVolume +", Calculated lyncVolume: " + lyncVolume);
        }

        public MediaAudioDeviceInfoExImpl()
        {
           
        }

        public MediaAudioDeviceInfoExImpl(Device audioDevice) : base(audioDevice)
        {
            // This constructor sets only these two flags itself; AudioDeviceType,
            // AudioRoutingCapable and Volume keep their defaults here.
            DefaultAudioDevice = audioDevice.IsDefaultDevice;
            DefaultCommunicationDevice = audioDevice.IsDefaultCommunicationsDevice;
        }
    }
}
