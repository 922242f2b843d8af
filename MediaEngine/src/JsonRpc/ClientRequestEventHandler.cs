/*
 * Server-side request handler: it receives the client ID and the request, and returns the JSON-RPC
 * response.
 */
namespace MediaEngine.JsonRpc {
  public delegate JsonRpcResponse ClientRequestEventHandler(JsonRpcServer sender, string clientId, JsonRpcRequest request);
}
