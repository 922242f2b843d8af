using System.Collections.Generic;

namespace MediaEngine.Utils
{
    /// <summary>
    /// The hops of a video trace route, in order.
    /// </summary>
    public interface ITraceRouteVideoList : IList<ITraceRouteVideoInfo>
    {
    }
}
