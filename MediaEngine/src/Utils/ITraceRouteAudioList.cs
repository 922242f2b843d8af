using System.Collections.Generic;

namespace MediaEngine.Utils
{
    /// <summary>
    /// The hops of a audio trace route, in order.
    /// </summary>
    public interface ITraceRouteAudioList : IList<ITraceRouteAudioInfo>
    {
    }
}
