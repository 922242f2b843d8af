/*
 * Mirrors objects that JSON-RPC clients send into WMI, keeping one PublishedObjects bucket per
 * connected client id. The constructor subscribes to the server's connect and disconnect events
 * and registers six request handlers. A connect creates the caller's bucket, and each Publish or
 * Revoke handler works inside that bucket: it publishes a new object, copies new values into one
 * already published, or revokes it. A disconnect or Dispose tears down every object in the
 * affected buckets. Publishing goes to System.Management.Instrumentation, or to Wmi.WmiRepository
 * under Mono, and the first successful publish outside Mono also edits the namespace DACL once.
 */
using MediaEngine.JsonRpc;
using MediaEngine.Logging;
using System;
using System.Collections.Concurrent;
using System.Management.Instrumentation;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Linq;

namespace MediaEngine.WMI
{
    /// <summary>
    /// Publishes objects received from JSON-RPC clients to WMI
    /// </summary>
    public class WmiServer
    {
        /// <summary>
        /// Constants for access mask that specifies the requested rights.
        /// <para>https://docs.microsoft.com/en-us/windows/win32/api/winnt/ns-winnt-ace_header#remarks</para>
        /// <para>https://docs.microsoft.com/en-us/windows/win32/secauthz/generic-access-rights</para>
        /// <para>https://docs.microsoft.com/en-us/windows/win32/secauthz/standard-access-rights</para>
        /// </summary>
        private enum AccessMask : uint
        {
            // File Access Rights Constants
            FILE_READ_DATA = ((uint)1),
            FILE_WRITE_DATA = ((uint)2),
            FILE_APPEND_DATA = ((uint)4),
            FILE_READ_EA = ((uint)8),
            FILE_WRITE_EA = ((uint)16),
            FILE_EXECUTE = ((uint)32),
            FILE_DELETE_CHILD = ((uint)64),
            FILE_READ_ATTRIBUTES = ((uint)128),
            FILE_WRITE_ATTRIBUTES = ((uint)256),

            // Standard Access Rights
            DELETE = ((uint)65536),
            READ_CONTROL = ((uint)131072),
            WRITE_DAC = ((uint)262144),
            WRITE_OWNER = ((uint)524288),

            // Synchronize
            SYNCHRONIZE = ((uint)1048576),
        }

        /// <summary>
        /// Constants for for the ACE Flags.
        /// https://docs.microsoft.com/en-us/windows/win32/api/winnt/ns-winnt-ace_header#remarks
        /// </summary>
        private enum AceFlags : uint
        {
            OBJECT_INHERIT_ACE = ((uint)1),
            CONTAINER_INHERIT_ACE = ((uint)2),
            NO_PROPAGATE_INHERIT_ACE = ((uint)4),
            INHERIT_ONLY_ACE = ((uint)8),
            INHERITED_ACE = ((uint)16),
            SUCCESSFUL_ACCESS_ACE_FLAG = ((uint)64),
            FAILED_ACCESS_ACE_FLAG = ((uint)128),
        }

        /// <summary>
        /// Compared with the AceType property of the DACL entries read in SetNamespaceSecurity;
        /// only the ACCESS_DENIED bit is tested there.
        /// </summary>
        private enum AceType : int
        {
            ACCESS_ALLOWED = 0,
            ACCESS_DENIED = 1,
            AUDIT = 2,
        }

        //-----------------------------------------------------------------------

        /// <summary>
        /// This internal class holds strong references to objects that are published for this client.
        /// </summary>
        class PublishedObjects
        {
            /// <summary>
            /// Same string as the key of this bucket in published.
            /// </summary>
            public string ClientId;
            /// <summary>
            /// At most one connector per client: null until PublishConnector stores one, and null
            /// again after RevokeConnector or RevokePublished.
            /// </summary>
            public Obrotro_HDXRTConnector Connector;
            /// <summary>
            /// Keyed by Call_ID. It is created on the first PublishCall and set back to null by
            /// RevokePublished.
            /// </summary>
            public ConcurrentDictionary<string, Obrotro_HDXRTConnector_Call> Calls;
            /// <summary>
            /// Keyed by the (Device_Type, Device_UniqueId) pair, the same pair a client sends to
            /// RevokeDevice.
            /// </summary>
            public ConcurrentDictionary<Tuple<string, string>, Obrotro_HDXRTConnector_Device> Devices;
        }

        //-----------------------------------------------------------------------

        private static Logger logger = new Logger(typeof(WmiServer));
        /// <summary>
        /// Mono has no WMI: there stubs/Wmi stands in for the repository, and the namespace has no
        /// security to set.
        /// </summary>
        private static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;
        /// <summary>
        /// Maps each connected client id to its bucket. Dispose sets it to null, and the disconnect
        /// handler checks for that before use.
        /// </summary>
        private ConcurrentDictionary<string, PublishedObjects> published;
        /// <summary>
        /// Becomes true only when SetNamespaceSecurity completes without an exception, so a failed
        /// attempt is repeated on the next Publish.
        /// </summary>
        private bool IsNamespaceSecuritySet = false;

        //-----------------------------------------------------------------------

        public WmiServer(JsonRpcServer jsonRpcServer)
        {
            logger.MethodEnter();

            try
            {
                // Created before the events and handlers are attached, so a callback that arrives
                // right away finds a dictionary.
                published = new ConcurrentDictionary<string, PublishedObjects>();

                // A client's bucket must exist before any of its Publish or Revoke requests; the
                // connect event creates it.
                jsonRpcServer.OnClientConnected += JsonRpcServer_OnClientConnected;
                jsonRpcServer.OnClientDisconnected += JsonRpcServer_OnClientDisconnected;

                // The strings are the JSON-RPC method names that clients call; each pair publishes
                // and revokes one kind of object.
                jsonRpcServer.RegisterRequestHandler("PublishConnector", PublishConnector);
                jsonRpcServer.RegisterRequestHandler("RevokeConnector", RevokeConnector);

                jsonRpcServer.RegisterRequestHandler("PublishCall", PublishCall);
                jsonRpcServer.RegisterRequestHandler("RevokeCall", RevokeCall);

                jsonRpcServer.RegisterRequestHandler("PublishDevice", PublishDevice);
                jsonRpcServer.RegisterRequestHandler("RevokeDevice", RevokeDevice);
            }
            catch (Exception e)
            {
                // Exceptions are only logged, so the object is still constructed even if
                // registration stopped partway.
                logger.Error(e);
            }
        }

        //-----------------------------------------------------------------------

        public void Dispose()
        {
            logger.MethodEnter();

            try
            {
                if (published != null)
                {
                    // Revokes every object of every bucket still held; the clients' connections
                    // are not touched here.
                    foreach (var pair in published)
                    {
                        RevokePublished(pair.Value);
                    }

                    published.Clear();
                    // With the field null, a later disconnect event finds nothing to revoke.
                    published = null;
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        //-----------------------------------------------------------------------

        private void JsonRpcServer_OnClientConnected(JsonRpcServer sender, string clientId)
        {
            logger.MethodEnter();

            try
            {
                // TryAdd keeps the existing bucket if the same id connects again, so its objects
                // stay published.
                published.TryAdd(clientId, new PublishedObjects() { ClientId = clientId });
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        private void JsonRpcServer_OnClientDisconnected(JsonRpcServer sender, string clientId)
        {
            logger.MethodEnter();

            try
            {
                // The bucket is taken out of the dictionary before it is revoked, so later
                // requests under this id no longer find it.
                if ((published != null) &&
                    published.TryRemove(clientId, out PublishedObjects objects))
                {
                    RevokePublished(objects);
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        //-----------------------------------------------------------------------

        private JsonRpcResponse PublishConnector(JsonRpcServer sender, string clientId, JsonRpcRequest request)
        {
            // Each handler repeats this check first; a request without an id gets an InvalidParams
            // error response instead of a result.
            if (request.Id == null)
            {
                var error = $"Request id is missing";
                logger.Error(error);
                return new JsonRpcResponse(new JsonRpcError(JsonRpcError.InvalidParams, error), request.Id);
            }

            // A null result from getParams is answered with InvalidParams, before anything is
            // logged as entered or published.
            var newConnector = request.getParams<Obrotro_HDXRTConnector>();
            if (newConnector == null)
            {
                var error = $"Invalid parameters for the method {request.Method}";
                logger.Error(error);
                return new JsonRpcResponse(new JsonRpcError(JsonRpcError.InvalidParams, error), request.Id);
            }

            logger.MethodEnter($"clientId={clientId}, connector={newConnector.ToString()}");

            // An unknown client id is not answered with an error response; an exception is thrown
            // back to the JSON-RPC server instead.
            if (published.TryGetValue(clientId, out PublishedObjects objects))
            {
                // The first publish hands the received instance to WMI and keeps it. Later
                // publishes copy the new values into that kept instance instead of publishing a
                // second one.
                if (objects.Connector == null)
                {
                    // Publish runs before the store, so if it throws, Connector stays null and the
                    // next PublishConnector tries again.
                    Publish(newConnector);
                    objects.Connector = newConnector;
                }
                else
                {
                    logger.Debug($"Update published object: {newConnector}");
                    objects.Connector.CopyFrom(newConnector);
                }
                return new JsonRpcResponse(true, request.Id);
            }
            else
            {
                throw new Exception($"Cannot find published objects for clientId={clientId}");
            }
        }

        private JsonRpcResponse RevokeConnector(JsonRpcServer sender, string clientId, JsonRpcRequest request)
        {
            if (request.Id == null)
            {
                var error = $"Request id is missing";
                logger.Error(error);
                return new JsonRpcResponse(new JsonRpcError(JsonRpcError.InvalidParams, error), request.Id);
            }

            logger.MethodEnter($"clientId={clientId}");

            if (published.TryGetValue(clientId, out PublishedObjects objects))
            {
                bool result;
                // Returns false rather than an error when this client has no connector published.
                if (objects.Connector != null)
                {
                    Revoke(objects.Connector);
                    objects.Connector = null;
                    result = true;
                }
                else
                {
                    logger.Debug($"Trying to revoke connector object that was not published: {objects.Connector}");
                    result = false;
                }
                return new JsonRpcResponse(result, request.Id);
            }
            else
            {
                throw new Exception($"Cannot find published objects for clientId={clientId}");
            }
        }

        private JsonRpcResponse PublishCall(JsonRpcServer sender, string clientId, JsonRpcRequest request)
        {
            if (request.Id == null)
            {
                var error = $"Request id is missing";
                logger.Error(error);
                return new JsonRpcResponse(new JsonRpcError(JsonRpcError.InvalidParams, error), request.Id);
            }

            var newCall = request.getParams<Obrotro_HDXRTConnector_Call>();
            if (newCall == null)
            {
                var error = $"Invalid parameters for the method {request.Method}";
                logger.Error(error);
                return new JsonRpcResponse(new JsonRpcError(JsonRpcError.InvalidParams, error), request.Id);
            }

            logger.MethodEnter($"clientId={clientId}, call={newCall.ToString()}");

            if (published.TryGetValue(clientId, out PublishedObjects objects))
            {
                // Created on first use; RevokePublished sets it back to null on teardown.
                if (objects.Calls == null)
                {
                    objects.Calls = new System.Collections.Concurrent.ConcurrentDictionary<string, Obrotro_HDXRTConnector_Call>();
                }
                // Calls are matched by Call_ID. For example, a second PublishCall with Call_ID "A"
                // revokes the stored call's Simulcast_Info and trace-route items, runs CopyFrom on
                // the stored call, and does not publish the call object again.
                if (objects.Calls.TryGetValue(newCall.Call_ID, out Obrotro_HDXRTConnector_Call call))
                {
                    logger.Debug($"Update published object: {call}");
                    // The old items are revoked while the stored call still holds them, before
                    // CopyFrom runs.
                    call.Simulcast_Info.ForEach(item => Revoke(item));
                    call.TraceRoute_Audio_List.ForEach(item => Revoke(item));
                    call.TraceRoute_Video_List.ForEach(item => Revoke(item));
                    call.CopyFrom(newCall);
                }
                else
                {
                    Publish(newCall);
                    objects.Calls.TryAdd(newCall.Call_ID, newCall);
                }
                // Runs in both branches and publishes the item lists of the newly received call.
                newCall.Simulcast_Info.ForEach(item => Publish(item));
                newCall.TraceRoute_Audio_List.ForEach(item => Publish(item));
                newCall.TraceRoute_Video_List.ForEach(item => Publish(item));
                return new JsonRpcResponse(true, request.Id);
            }
            else
            {
                throw new Exception($"Cannot find published objects for clientId={clientId}");
            }
        }

        private JsonRpcResponse RevokeCall(JsonRpcServer sender, string clientId, JsonRpcRequest request)
        {
            if (request.Id == null)
            {
                var error = $"Request id is missing";
                logger.Error(error);
                return new JsonRpcResponse(new JsonRpcError(JsonRpcError.InvalidParams, error), request.Id);
            }

            // The only parameter is the bare Call_ID string, the same key PublishCall uses.
            var callId = request.getParams<string>();
            if (callId == null)
            {
                var error = $"Invalid parameters for the method {request.Method}";
                logger.Error(error);
                return new JsonRpcResponse(new JsonRpcError(JsonRpcError.InvalidParams, error), request.Id);
            }

            logger.MethodEnter($"clientId={clientId}, callId={callId}");

            if (published.TryGetValue(clientId, out PublishedObjects objects))
            {
                bool result;
                // A client that never published a call has no Calls map; that case returns false,
                // like an unknown Call_ID.
                if ((objects.Calls != null) &&
                    objects.Calls.TryRemove(callId, out Obrotro_HDXRTConnector_Call call))
                {
                    // The call and every item in its three lists are revoked; the call has already
                    // been removed from the map.
                    Revoke(call);
                    call.Simulcast_Info.ForEach(item => Revoke(item));
                    call.TraceRoute_Audio_List.ForEach(item => Revoke(item));
                    call.TraceRoute_Video_List.ForEach(item => Revoke(item));
                    result = true;
                }
                else
                {
                    logger.Debug($"Trying to revoke call object that was not published. CallID: {callId}");
                    result = false;
                }
                return new JsonRpcResponse(result, request.Id);
            }
            else
            {
                throw new Exception($"Cannot find published objects for clientId={clientId}");
            }
        }

        private JsonRpcResponse PublishDevice(JsonRpcServer sender, string clientId, JsonRpcRequest request)
        {
            if (request.Id == null)
            {
                var error = $"Request id is missing";
                logger.Error(error);
                return new JsonRpcResponse(new JsonRpcError(JsonRpcError.InvalidParams, error), request.Id);
            }

            var newDevice = request.getParams<Obrotro_HDXRTConnector_Device>();
            if (newDevice == null)
            {
                var error = $"Invalid parameters for the method {request.Method}";
                logger.Error(error);
                return new JsonRpcResponse(new JsonRpcError(JsonRpcError.InvalidParams, error), request.Id);
            }

            logger.MethodEnter($"clientId={clientId}, device={newDevice.ToString()}");

            if (published.TryGetValue(clientId, out PublishedObjects objects))
            {
                if (objects.Devices == null)
                {
                    objects.Devices = new ConcurrentDictionary<Tuple<string, string>, Obrotro_HDXRTConnector_Device>();
                }

                // Tuple compares its items by value, so a new Tuple built from equal strings finds
                // the stored entry. For example, ("camera", "42") published twice updates the
                // first instance through CopyFrom.
                var deviceKey = new Tuple<string, string>(newDevice.Device_Type, newDevice.Device_UniqueId);
                if (objects.Devices.TryGetValue(deviceKey, out Obrotro_HDXRTConnector_Device device))
                {
                    logger.Debug($"Update published object: {device}");
                    device.CopyFrom(newDevice);
                }
                else
                {
                    Publish(newDevice);
                    objects.Devices.TryAdd(deviceKey, newDevice);
                }
                return new JsonRpcResponse(true, request.Id);
            }
            else
            {
                throw new Exception($"Cannot find published objects for clientId={clientId}");
            }
        }

        private JsonRpcResponse RevokeDevice(JsonRpcServer sender, string clientId, JsonRpcRequest request)
        {
            if (request.Id == null)
            {
                var error = $"Request id is missing";
                logger.Error(error);
                return new JsonRpcResponse(new JsonRpcError(JsonRpcError.InvalidParams, error), request.Id);
            }

            // The client sends the same two-part key that PublishDevice builds, read here as
            // Tuple<string, string>.
            var deviceKey = request.getParams<Tuple<string, string>>();
            if (deviceKey == null)
            {
                var error = $"Invalid parameters for the method {request.Method}";
                logger.Error(error);
                return new JsonRpcResponse(new JsonRpcError(JsonRpcError.InvalidParams, error), request.Id);
            }

            logger.MethodEnter($"clientId={clientId}, DeviceId={deviceKey}");

            if (published.TryGetValue(clientId, out PublishedObjects objects))
            {
                bool result;
                // A missing Devices map and an unknown key both return false.
                if ((objects.Devices != null) &&
                    objects.Devices.TryRemove(deviceKey, out Obrotro_HDXRTConnector_Device device))
                {
                    Revoke(device);
                    result = true;
                }
                else
                {
                    logger.Debug($"Trying to revoke call object that was not published. DeviceID: {deviceKey}");
                    result = false;
                }
                return new JsonRpcResponse(result, request.Id);
            }
            else
            {
                throw new Exception($"Cannot find published objects for clientId={clientId}");
            }
        }

        /// <summary>
        /// Shared teardown for disconnect and Dispose. It revokes the bucket's objects but does not
        /// remove the bucket from published; the callers do that with TryRemove or Clear.
        /// </summary>
        private void RevokePublished(PublishedObjects objects)
        {
            if (objects == null)
            {
                return;
            }

            if (objects.Connector != null)
            {
                Revoke(objects.Connector);
                objects.Connector = null;
            }
            if (objects.Calls != null)
            {
                foreach (var pair in objects.Calls)
                {
                    // The items of each call are revoked before the call itself.
                    pair.Value.Simulcast_Info.ForEach(item => Revoke(item));
                    pair.Value.TraceRoute_Audio_List.ForEach(item => Revoke(item));
                    pair.Value.TraceRoute_Video_List.ForEach(item => Revoke(item));
                    Revoke(pair.Value);
                }
                // Clearing and nulling the maps makes a second RevokePublished on the same bucket
                // do nothing.
                objects.Calls.Clear();
                objects.Calls = null;
            }
            if (objects.Devices != null)
            {
                foreach (var pair in objects.Devices)
                {
                    Revoke(pair.Value);
                }
                objects.Devices.Clear();
                objects.Devices = null;
            }
        }

        //-----------------------------------------------------------------------

        private void Publish(object obj)
        {
            logger.Debug($"WMI Publish: {obj}");

            // Under Mono only the repository is used, and namespace security is never set.
            if (IsMono)
            {
                Wmi.WmiRepository.Publish(obj);
                return;
            }
            // Called after each Instrumentation.Publish; once IsNamespaceSecuritySet is true,
            // every later call returns at once.
            Instrumentation.Publish(obj);
            SetNamespaceSecurity();
        }

        private void Revoke(object obj)
        {
            logger.Debug($"WMI Revoke: {obj}");

            // Picks the backend the same way Publish does; revoking never touches namespace
            // security.
            if (IsMono)
                Wmi.WmiRepository.Revoke(obj);
            else
                Instrumentation.Revoke(obj);
        }

        //-----------------------------------------------------------------------

        /// <summary>
        /// Sets WMI namespace security permission.
        /// <para>WMI users always have blocked access and need to be explicitly authorized. 
        /// The procedure for setting the access permission entry is the following:</para>
        /// <para>1. WMI control, right click on root/Obrotro_HDXRTConnector, select Properties.</para>
        /// <para>2. On the Security tab select users and assign immediate execute and enable account rights.</para>
        /// </summary>
        private void SetNamespaceSecurity()
        {
            if (IsNamespaceSecuritySet)
            {
                return;
            }

            logger.MethodEnter();
            try
            {
                // The WMI namespace name is read from the InstrumentedAttribute declared on the
                // executing assembly.
                var nsAttr = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(InstrumentedAttribute), false).Cast<InstrumentedAttribute>().FirstOrDefault();
                if (nsAttr == null)
                {
                    throw new Exception($"Namespace not found");
                }
                var ns = nsAttr.NamespaceName;
                logger.Debug($"WMI Namespace: {ns}");

                // __SystemSecurity in that namespace provides GetSecurityDescriptor and
                // SetSecurityDescriptor, which read and write the namespace's security descriptor.
                var m = new System.Management.ManagementClass(ns + ":__SystemSecurity");
                var outParams = m.InvokeMethod("GetSecurityDescriptor", null, null);
                // A nonzero ReturnValue becomes an exception, which the catch logs, leaving the
                // flag false so a later Publish retries.
                if ((uint)outParams["ReturnValue"] != 0)
                {
                    throw new Exception($"GetSecurityDescriptor returns an error: {outParams["ReturnValue"]}");
                }
                var originalDescriptor = outParams.Properties["Descriptor"].Value as System.Management.ManagementBaseObject;
                // A null DACL skips the edit but still reaches the line that sets the flag.
                var dacl = originalDescriptor.Properties["DACL"].Value as System.Management.ManagementBaseObject[];
                if (dacl != null)
                {
                    // Only the first matching entry is removed; -1 means no entry matched.
                    int changeIndex = -1;
                    for (int i = 0; i < dacl.Length; i++)
                    {
                        var trustee = dacl[i].Properties["Trustee"].Value as System.Management.ManagementBaseObject;
                        string sidString = trustee.Properties["SIDString"].Value as string;
                        UInt32 aceType = (UInt32)dacl[i].Properties["AceType"].Value;
                        UInt32 aceFlags = (UInt32)dacl[i].Properties["AceFlags"].Value;

                        // Inherited entries are skipped, since they come from the parent and are
                        // not this namespace's own ACEs.
                        if ((sidString == "S-1-5-11") && // authenticated user (S-1-5-11)
                            ((aceFlags & (UInt32)AceFlags.INHERITED_ACE) == 0) && // explicit entry
                            ((aceType & (UInt32)AceType.ACCESS_DENIED) != 0)) // access denied
                        {
                            logger.Debug($"Found ACL entry for authenticated user who is not inherited and denied access to WMI data");
                            changeIndex = i;
                            break;
                        }
                    }

                    if (changeIndex >= 0)
                    {
                        logger.Debug($"Remove the ACL entry for authenticated user who is denied access to WMI data");
                        // Copies every entry except changeIndex into an array one shorter. For
                        // example, 4 entries with a match at index 1 give entries 0, 2 and 3, in
                        // that order.
                        System.Management.ManagementBaseObject[] newDacl = new System.Management.ManagementBaseObject[dacl.Length - 1];
                        for (int i = 0, j = 0; i < dacl.Length; i++)
                        {
                            if (i != changeIndex)
                            {
                                newDacl[j++] = dacl[i];
                            }
                        }

                        // The edited descriptor is written back as a whole through
                        // SetSecurityDescriptor.
                        originalDescriptor.Properties["DACL"].Value = newDacl;
                        var inParams = m.GetMethodParameters("SetSecurityDescriptor");
                        inParams["Descriptor"] = originalDescriptor;
                        var result = m.InvokeMethod("SetSecurityDescriptor", inParams, null);
                        if ((uint)result["ReturnValue"] != 0)
                        {
                            throw new Exception($"SetSecurityDescriptor returns error: {result["ReturnValue"]}");
                        }
                    }
                    else
                    {
                        logger.Debug($"Not found ACL entry for authenticated user who is not inherited and denied access to WMI data");
                    }
                }

                // Also reached when no entry matched, so the DACL is examined only until one run
                // finishes without an exception.
                IsNamespaceSecuritySet = true;
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }
    }
}
