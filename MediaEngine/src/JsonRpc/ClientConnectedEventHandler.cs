/*
 * Callback signature raised by JsonRpcServer when a client, given by ID, connects.
 */
namespace MediaEngine.JsonRpc {
  public delegate void ClientConnectedEventHandler(JsonRpcServer sender, string clientId);
}
