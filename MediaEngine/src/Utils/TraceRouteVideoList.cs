/*
 * A plain list type holding video trace-route hop views.
 */
using System.Collections.Generic;

namespace MediaEngine.Utils
{
    class TraceRouteVideoList : List<ITraceRouteVideoInfo>, ITraceRouteVideoList
    {
    }
}
