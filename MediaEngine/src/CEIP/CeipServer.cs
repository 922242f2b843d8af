using System.Collections.Generic;
using MediaEngine.JsonRpc;
using MediaEngine.Logging;

namespace MediaEngine.CEIP
{
    /// <summary>
    /// Serves the CEIP methods: keeps the metrics that clients send until the user opts out, and
    /// keeps none after that. Sending them on to the CEIP service is outside this code.
    /// </summary>
    public class CeipServer
    {
        private static Logger logger = new Logger(typeof(CeipServer));

        private readonly List<CeipDeviceMetrics> metrics = new List<CeipDeviceMetrics>();
        private bool optedOut;

        public CeipServer(JsonRpcServer jsonRpcServer)
        {
            jsonRpcServer.RegisterRequestHandler(CeipSettings.MethodUpdateCeipMetrics, UpdateCeipMetrics);
            jsonRpcServer.RegisterRequestHandler(CeipSettings.MethodOptOutCeipMetrics, OptOutCeipMetrics);
        }

        /// <summary>
        /// The metrics kept so far, oldest first.
        /// </summary>
        public CeipDeviceMetrics[] Metrics
        {
            get { lock (metrics) return metrics.ToArray(); }
        }

        /// <summary>
        /// The result tells whether the metrics were kept (false once the user opted out).
        /// </summary>
        private JsonRpcResponse UpdateCeipMetrics(JsonRpcServer sender, string clientId, JsonRpcRequest request)
        {
            var received = request.getParams<CeipDeviceMetrics>();
            if (received == null)
            {
                var error = $"Invalid parameters for the method {request.Method}";
                logger.Error(error);
                return new JsonRpcResponse(new JsonRpcError(JsonRpcError.InvalidParams, error), request.Id);
            }

            lock (metrics)
            {
                if (!optedOut)
                    metrics.Add(received);
                return new JsonRpcResponse(!optedOut, request.Id);
            }
        }

        private JsonRpcResponse OptOutCeipMetrics(JsonRpcServer sender, string clientId, JsonRpcRequest request)
        {
            logger.MethodEnter($"clientId={clientId}");
            lock (metrics)
            {
                optedOut = true;
                metrics.Clear();
            }
            return new JsonRpcResponse(true, request.Id);
        }
    }
}
