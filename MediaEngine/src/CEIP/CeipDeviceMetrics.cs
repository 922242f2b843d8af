namespace MediaEngine.CEIP
{
    /// <summary>
    /// The metrics UpdateCeipMetrics carries for one device the user picked for calls: which
    /// device, whether it captures, and the echo cancellation in use for it.
    /// </summary>
    public class CeipDeviceMetrics
    {
        public string Device_Type;
        public string Device_Name;
        public string Device_DriverVersion;

        /// <summary>
        /// True for microphone and camera, false for speaker.
        /// </summary>
        public bool Capture;

        /// <summary>
        /// The AcousticEchoCancellation setting switches between WebRTC and Speex echo
        /// cancellation; devices other than microphones report DISBALED.
        /// </summary>
        public AecType Aec;
    }
}
