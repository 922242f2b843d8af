using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    /// <summary>
    /// The codecs the endpoint offers in its calls.
    /// </summary>
    public class CodecSettings : RmepObject
    {
        public CodecSettings(Endpoint owner)
        {
            Owner = owner;
        }

        internal void OnCreated()
        {
        }

        internal void OnRemoved()
        {
            RemoveFromGlobalRegistries();
        }

        public Endpoint Owner { get; internal set; }

        /// <summary>
        /// Each list is one string, in the engine's codec list format.
        /// </summary>
        public void SetOfferedCodecs(string audioCodecs, string videoCodecs, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequest(new CodecSettingsMethods.SetOfferedCodecs { audioCodecs = audioCodecs, videoCodecs = videoCodecs }, onSuccess, onError);
        }
    }
}
