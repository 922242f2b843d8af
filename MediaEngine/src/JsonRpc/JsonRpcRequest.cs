/*
 * Models a JSON-RPC 2.0 request and converts it to and from JSON with Json.NET. Only members
 * marked with JsonProperty are written, and params and id are left out when they are null.
 * Serialize and Deserialize both run Validate, so a request is produced or accepted only with
 * version "2.0", a non-empty method, and an id that is null, a string or an integer.
 */
namespace MediaEngine.JsonRpc
{
    using System;
    using System.Text;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// OptIn means a member added without JsonProperty stays out of the JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class JsonRpcRequest
    {
        #region json-rpc 2.0 fields

        public const string JsonRpcVersion = "2.0";

        [JsonProperty(PropertyName = "jsonrpc")]
        public string JsonRpc { get; private set; }

        [JsonProperty(PropertyName = "method")]
        public string Method { get; private set; }

        /// <summary>
        /// After Deserialize this holds whatever Json.NET produced for the params value, a JObject
        /// for a JSON object; when the request is built in code, it holds the caller's object
        /// unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "params", NullValueHandling = NullValueHandling.Ignore)]
        public Object Params { get; private set; }

        // Gets a typed object from the Params field. 
        public T getParams<T>()
        {
            // Handles both cases: a JObject from parsed JSON is converted to T, while any other
            // value, such as an object passed to the constructor, is cast directly.
            JObject jObject = Params as JObject;

            if (jObject == null)
                return (T)Params;

            // Convert and return the parameters object to a .NET object
            return jObject.ToObject<T>();
        }

        /// <summary>
        /// After Deserialize, Json.NET gives a whole-number id as long and a quoted id as string,
        /// and Validate accepts both.
        /// </summary>
        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public Object Id { get; private set; }

        #endregion

        #region Constructor

        public JsonRpcRequest(string method, Object parameters /* may be null */, Object id /* may be null */)
        {
            JsonRpc = JsonRpcRequest.JsonRpcVersion;
            Method = method;
            Params = parameters;
            Id = id;
        }

        #endregion

        #region Methods

        public string Serialize()
        {
            Validate();

            return JsonConvert.SerializeObject(this);
        }

        public static JsonRpcRequest Deserialize(string json)
        {
            JsonRpcRequest request = JsonConvert.DeserializeObject<JsonRpcRequest>(json);
            
            // The JSON text null deserializes to null, which is returned without validation.
            if (request != null)
            {
                request.Validate();
            }

            return request;
        }

        private void Validate()
        {
            if (JsonRpc != JsonRpcVersion)
                throw new ArgumentException("JsonRpcRequest: <jsonrpc> must be " + JsonRpcVersion);

            // For these value types, IsAssignableFrom accepts only the exact type, so an id of
            // type short, or a double such as 1.5, is rejected.
            if (Id != null &&
                !typeof(int).IsAssignableFrom(Id.GetType()) &&
                !typeof(uint).IsAssignableFrom(Id.GetType()) &&
                !typeof(long).IsAssignableFrom(Id.GetType()) &&
                !typeof(ulong).IsAssignableFrom(Id.GetType()) &&
                !typeof(string).IsAssignableFrom(Id.GetType()))
            {
                throw new ArgumentException("JsonRpcRequest: <id> must be null, string or integer");
            }

            if (string.IsNullOrEmpty(Method))
                throw new ArgumentException("JsonRpcRequest: <method> is null or missing");
        }

        /// <summary>
        /// Compact form for log lines, for example { jsonrpc: 2.0, method: ping, id: 7 }; params
        /// print through their own ToString.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{ ");
            sb.AppendFormat("jsonrpc: {0}, method: {1}", JsonRpc, Method);
            if (Params != null)
            {
                sb.AppendFormat(", params: {0}", Params);
            }
            if (Id != null)
            {
                sb.AppendFormat(", id: {0}", Id);
            }
            sb.Append(" }");
            return sb.ToString();
        }

        #endregion
    }
}
