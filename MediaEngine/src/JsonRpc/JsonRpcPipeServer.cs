/*
 * Serves JSON-RPC 2.0 over a named pipe. Start runs an accept loop on the calling thread, creating
 * one pipe instance per connection and handing each connected pipe to its own background thread
 * running Receive. Receive reads one whole message at a time, deserializes it, dispatches it by
 * method name to a handler registered through RegisterRequestHandler, and writes back the
 * serialized JsonRpcResponse. Parse, lookup and handler failures become JsonRpcError replies
 * rather than ending the connection. The clients dictionary and the running flag are shared by
 * these threads and Stop, which ends the loop and disposes every tracked pipe.
 */
using MediaEngine.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;

namespace MediaEngine.JsonRpc
{
  [JsonObject(MemberSerialization.OptOut)]
  public class JsonRpcResponse
  {
    [JsonProperty(PropertyName = "jsonrpc")]
    public string JsonRpc { get; private set; }

    [JsonProperty(PropertyName = "result", NullValueHandling = NullValueHandling.Ignore)]
    public object Result { get; private set; }

    /// <summary>
    /// An object-valued result read back from JSON arrives as a JObject and is converted with
    /// ToObject; any other value is unboxed directly, so T must match the boxed runtime type
    /// exactly or the cast throws InvalidCastException.
    /// </summary>
    public T getResult<T>()
    {
      var jResult = Result as Newtonsoft.Json.Linq.JObject;
      if (jResult == null)
        return (T) Result;
      else
        return jResult.ToObject<T>();
    }

    [JsonProperty(PropertyName = "error", NullValueHandling = NullValueHandling.Ignore)]
    public JsonRpcError Error { get; private set; }

    [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
    public object Id { get; private set; }

    /// <summary>
    /// Deserialize goes through this constructor; the attributed properties are then filled despite
    /// their private setters.
    /// </summary>
    public JsonRpcResponse()
    {
    }

    public JsonRpcResponse(object result, object id)
    {
      JsonRpc = "2.0";
      Result = result;
      Id = id;
    }

    /// <summary>
    /// For errors raised before any request id is known; null values are ignored on serialization,
    /// so the reply has no id member at all.
    /// </summary>
    public JsonRpcResponse(JsonRpcError error)
    {
      JsonRpc = "2.0";
      Error = error;
      Id = null;
    }

    public JsonRpcResponse(JsonRpcError error, object id)
    {
      JsonRpc = "2.0";
      Error = error;
      Id = id;
    }

    /// <summary>
    /// Validating first means an inconsistent response throws ArgumentException instead of being
    /// written to the client.
    /// </summary>
    public string Serialize()
    {
      Validate();
      return JsonConvert.SerializeObject(this);
    }

    public static JsonRpcResponse Deserialize(string json)
    {
      var resp = JsonConvert.DeserializeObject<JsonRpcResponse>(json);
      if (resp != null)
        resp.Validate();
      return resp;
    }

    /// <summary>
    /// Integer ids read from JSON come back as long, which is why several integer types are
    /// accepted. A response built as new JsonRpcResponse(null, 5) fails the last check, because it
    /// has neither a result nor an error.
    /// </summary>
    private void Validate()
    {
      if (JsonRpc != "2.0")
        throw new ArgumentException("JsonRpcResponse: <jsonrpc> must be 2.0");
      if (Id != null &&
        typeof(int) != Id.GetType() &&
        typeof(uint) != Id.GetType() &&
        typeof(long) != Id.GetType() &&
        typeof(ulong) != Id.GetType() &&
        typeof(string) != Id.GetType())
        throw new ArgumentException("JsonRpcRequest: <id> must be null, string or integer");
      if ((Result == null && Error == null) || (Result != null && Error != null))
        throw new ArgumentException("JsonRpcResponse: Response must contain either Result or Error (but not both of them)");
    }

    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("{ ");
      sb.AppendFormat("jsonrpc: {0}", JsonRpc);
      if (Result != null) sb.AppendFormat(", result: {0}", Result);
      if (Error != null) sb.AppendFormat(", error: {0}", Error);
      sb.AppendFormat(", id: {0}", Id);
      sb.Append(" }");
      return sb.ToString();
    }
  }

  [JsonObject(MemberSerialization.OptOut)]
  public class JsonRpcError
  {
    /// <summary>
    /// The reserved JSON-RPC 2.0 error codes; ServerErrorMin and ServerErrorMax bound the range
    /// left for implementation-defined server errors.
    /// </summary>
    public const int ParseError = -32700;
    public const int InvalidRequest = -32600;
    public const int MethodNotFound = -32601;
    public const int InvalidParams = -32602;
    public const int InternalError = -32603;
    public const int ServerErrorMin = -32099;
    public const int ServerErrorMax = -32000;

    [JsonProperty(PropertyName = "code")]
    public int Code;

    [JsonProperty(PropertyName = "message", NullValueHandling = NullValueHandling.Ignore)]
    public string Message;

    [JsonProperty(PropertyName = "data", NullValueHandling = NullValueHandling.Ignore)]
    public object Data;

    /// <summary>
    /// Same conversion rule as getResult: a JObject goes through ToObject, and anything else must
    /// already be of type T.
    /// </summary>
    public T getData<T>()
    {
      var jData = Data as Newtonsoft.Json.Linq.JObject;
      if (jData == null)
        return (T) Data;
      else
        return jData.ToObject<T>();
    }

    public JsonRpcError(int code, string message, object data = null)
    {
      this.Code = code;
      Message = message;
      this.Data = data;
    }

    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("{ ");
      sb.AppendFormat("code: {0}", Code);
      if (Message != null) sb.AppendFormat(", message: {0}", Message);
      if (Data != null) sb.AppendFormat(", data: {0}", Data);
      sb.Append(" }");
      return sb.ToString();
    }
  }

  public class JsonRpcServer
  {
    private struct ClientInfo
    {
      public string Id;
      public NamedPipeServerStream Pipe;
    }

    private string pipeName;
    /// <summary>
    /// Volatile so the accept loop and the reader threads see the write Stop makes. The flag also
    /// lets those threads stay silent about the exceptions that Stop's disposals cause.
    /// </summary>
    private volatile bool running;
    private ConcurrentDictionary<string, ClientInfo> clients;
    /// <summary>
    /// Holds the pipe currently blocked in WaitForConnection, so Stop can dispose it and break that
    /// block.
    /// </summary>
    private NamedPipeServerStream waitingPipe;

    private ConcurrentDictionary<string, ClientRequestEventHandler> requestHandlers;

    [DllImport("libc")]
    private static extern uint geteuid();

    [DllImport("libc")]
    private static extern int chmod(string path, uint mode);

    public event ClientConnectedEventHandler OnClientConnected;
    public event ClientDisconnectedEventHandler OnClientDisconnected;

    private static Logger logger = new Logger(typeof(JsonRpcServer));

    public JsonRpcServer(string pipeName)
    {
      this.pipeName = pipeName;

      requestHandlers = new ConcurrentDictionary<string, ClientRequestEventHandler>();
    }

    public void RegisterRequestHandler(string methodName, ClientRequestEventHandler handler)
    {
      // TryAdd keeps the first handler for a name; registering the same method again is silently
      // ignored.
      requestHandlers.TryAdd(methodName, handler);
    }

    /// <summary>
    /// Blocks the caller until Stop clears running; clients is recreated on every call.
    /// </summary>
    public void Start()
    {
      clients = new ConcurrentDictionary<string, ClientInfo>();
      running = true;

      while (running)
      {
        try
        {
          NamedPipeServerStream pipe;
          if (JsonRpcPipeFraming.IsUnix)
          {
            // Mono has no message mode, PipeSecurity or WindowsIdentity.User: the pipe is a Unix
            // socket in byte mode (JsonRpcPipeFraming), and when the service runs as root every
            // local user may connect, as the ACL below lets Authenticated Users in.
            pipe = new NamedPipeServerStream(pipeName, PipeDirection.InOut,
              NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            // Runs only for root. Base 8 turns "666" into read/write for owner, group and others,
            // and that mode is applied to the socket file path built here.
            if (geteuid() == 0)
              chmod(Path.Combine(Path.GetTempPath(), "CoreFxPipe_" + pipeName), Convert.ToUInt32("666", 8));
          }
          else
          {
            var pipeSecurity = new PipeSecurity();

            // Give current user full control over the Pipe
            var user = WindowsIdentity.GetCurrent().User;
            pipeSecurity.AddAccessRule(new PipeAccessRule(user, PipeAccessRights.FullControl, AccessControlType.Allow));

            var localSystem = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
            // SecurityIdentifier equality compares SID values, so this holds when the process runs
            // as LocalSystem.
            if (user == localSystem)
            {
              // If LocalSystem is the current user (e.g. we are a system service)
              // give Authenticated Users read/write access over the Pipe
              var authenticatedUsers = new SecurityIdentifier(
                WellKnownSidType.AuthenticatedUserSid, null);
              pipeSecurity.AddAccessRule(new PipeAccessRule(
                authenticatedUsers, PipeAccessRights.ReadWrite, AccessControlType.Allow));
            }

            // Message mode with 1024-byte buffers makes Receive able to detect message boundaries
            // through IsMessageComplete.
            pipe = new NamedPipeServerStream(pipeName, 
              PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, 
              PipeTransmissionMode.Message, PipeOptions.Asynchronous, 1024, 1024, pipeSecurity);
          }

          logger.Debug("Waiting for client connection.");
          // Set before blocking so Stop can reach the pipe. Once Stop disposes it,
          // WaitForConnection throws, and the catch below logs nothing because running is already
          // false.
          waitingPipe = pipe;
          pipe.WaitForConnection();
          waitingPipe = null;

          logger.Debug("Client connected.");
          // One background thread per client keeps a slow client from stalling the accept loop and
          // does not keep the process alive.
          Thread readThread = new Thread(new ThreadStart(() => { Receive(pipe); }))
          {
            IsBackground = true
          };
          readThread.Start();          
        }
        catch (Exception ex)
        {
          if (running) logger.Error(ex);
        }
      }
    }

    /// <summary>
    /// Clearing running first stops both loops and mutes their errors. Disposing each client pipe
    /// then makes its blocked read in Receive fail.
    /// </summary>
    public void Stop()
    {
      running = false;
      try
      {
        if (waitingPipe != null)
        {
          waitingPipe.Dispose();
          waitingPipe = null;
        }
      }
      catch (Exception ex)
      {
        logger.Error(ex);
      }

      try
      {
        if (clients != null)
        {
          foreach (var client in clients)
          {
            client.Value.Pipe.Dispose();
            if (OnClientDisconnected != null)
              OnClientDisconnected(this, client.Value.Id);
          }
          clients.Clear();
          clients = null;
        }
      }
      catch (Exception ex)
      {
        logger.Error(ex);
      }
    }

    private void Receive(NamedPipeServerStream pipe)
    {
      logger.MethodEnter();
      // A fresh GUID names the connection in clients and is passed to the events and to every
      // handler call.
      string clientId = Guid.NewGuid().ToString();
      try
      {
        clients.TryAdd(clientId, new ClientInfo() { Id = clientId, Pipe = pipe });
        if (OnClientConnected != null)
          OnClientConnected(this, clientId);

        bool done = false;
        while (!done)
        {          
          // A new stream per message, so bytes from one request never carry into the next.
          using (MemoryStream ms = new MemoryStream())
          {
            // On Unix the framing helper fills ms with one message, and a false return means the
            // connection ended.
            if (JsonRpcPipeFraming.IsUnix)
              done = !JsonRpcPipeFraming.ReadTo(pipe, ms);
            // Read the message until we have received all of it
            else do
            {
              // As packets might be bigger than the buffer we need to loop every time
              byte[] buffer = new byte[1024];
              // A message longer than the buffer arrives in pieces. A 2500-byte message reads as
              // 1024, 1024 and 452 bytes, and IsMessageComplete turns true only after the last
              // piece. A read of zero bytes means the client closed the pipe.
              int bytesRead = pipe.Read(buffer, 0, buffer.Length);
              if (bytesRead <= 0)
              {
                done = true;
                break;
              }
              ms.Write(buffer, 0, bytesRead);
            }
            while (!pipe.IsMessageComplete);
          
            if (!done)
            {
              try
              {
                string text = Encoding.UTF8.GetString(ms.ToArray());
                JsonRpcRequest request = null;
                JsonRpcResponse resp = null;
                try
                {
                  // Failures are sorted by exception type: a JsonException becomes ParseError, and
                  // an ArgumentException becomes InvalidRequest. Both replies carry no id.
                  request = JsonRpcRequest.Deserialize(text);
                  logger.Debug("JsonRpc <-- " + request);
                }
                catch (JsonException jex)
                {
                  logger.Error(jex);
                  resp = new JsonRpcResponse(new JsonRpcError(JsonRpcError.ParseError, jex.Message));
                }
                catch (ArgumentException aex)
                {
                  logger.Error(aex);
                  resp = new JsonRpcResponse(new JsonRpcError(JsonRpcError.InvalidRequest, aex.Message));
                }

                // If resp is still null here and no request was produced, nothing is sent for this
                // message.
                if (resp == null && request != null)
                {
                  ClientRequestEventHandler handler;
                  if (requestHandlers.TryGetValue(request.Method, out handler))
                  {
                    try
                    {
                      // The handler's response is sent as returned; if it returns null, no reply
                      // is written.
                      resp = handler(this, clientId, request);
                    }
                    catch(Exception ex)
                    {
                      logger.Error(ex);
                      // The request's id is echoed so the client can match this error to its call.
                      resp = new JsonRpcResponse(new JsonRpcError(JsonRpcError.InternalError, ex.Message), request.Id);
                    }
                  }
                  else
                  {
                    string errorMessage = "Method not found: " + request.Method;
                    logger.Error(errorMessage);
                    resp = new JsonRpcResponse(new JsonRpcError(JsonRpcError.MethodNotFound, errorMessage), request.Id);
                  }
                }

                if (resp != null)
                {
                  logger.Debug("JsonRpc --> " + resp);
                  string jsonText = resp.Serialize();
                  byte[] data = Encoding.UTF8.GetBytes(jsonText);
                  // In message mode a single Write forms one message. On Unix the framing helper
                  // marks the boundary that byte mode lacks.
                  if (JsonRpcPipeFraming.IsUnix)
                    JsonRpcPipeFraming.Write(pipe, data);
                  else
                    pipe.Write(data, 0, data.Length);
                }
              }
              catch (Exception ex)
              {
                // A failure on one message, such as a handler response failing Validate during
                // Serialize, is logged and the read loop goes on.
                if (running) logger.Error(ex);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        if (running) logger.Error(ex);
      }
      finally
      {
        // Runs on every exit path, so the pipe is closed, its entry removed and
        // OnClientDisconnected raised even after a read error.
        try
        {
          pipe.Dispose();
          ClientInfo gone;
          clients.TryRemove(clientId, out gone);
          if (OnClientDisconnected != null)
            OnClientDisconnected(this, clientId);
        }
        catch (Exception ex)
        {
          logger.Error(ex);
        }
      }
      logger.MethodExit();
    }
  }
}
