/*
 * Callback signature for a client disconnecting from JsonRpcServer, passing the server and the
 * client ID.
 */
namespace MediaEngine.JsonRpc {
  public delegate void ClientDisconnectedEventHandler(JsonRpcServer sender, string clientId);
}
