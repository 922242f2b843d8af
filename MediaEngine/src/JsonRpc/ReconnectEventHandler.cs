/*
 * Callback signature for a JsonRpcClient reconnect; it passes only the client.
 */
namespace MediaEngine.JsonRpc {
  public delegate void ReconnectEventHandler(JsonRpcClient sender);
}
