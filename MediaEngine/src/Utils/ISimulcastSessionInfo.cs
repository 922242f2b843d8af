using System.Collections.Generic;

namespace MediaEngine.Utils
{
    /// <summary>
    /// The simulcast streams of a call.
    /// </summary>
    public interface ISimulcastSessionInfo : IList<ISimulcastInfo>
    {
        /// <summary>
        /// True when any stream's codec name starts with "H.264".
        /// </summary>
        bool HasH264Codec { get; }
    }
}
