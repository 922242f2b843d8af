/*
 * Client callback that receives a response together with the request it answers.
 */
namespace MediaEngine.JsonRpc {
  public delegate void ResponseEventHandler(JsonRpcClient sender, JsonRpcResponse response, JsonRpcRequest request);
}
