namespace MediaEngine.RMEP
{
    #region Namespace Inclusions

    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Logging;

    #endregion

    /// <summary>
    /// Provides a mechanism for applications and the library to find methods responsible
    /// for handling notifications of events received from MediaEngine. Each method
    /// needs to be marked with the <see cref="RmepNotificationHandlerAttribute"/> attribute
    /// that makes the method available in a dispatch table list keyed on the type of
    /// the notification payload. When a notification is received, MediaEngine Library
    /// dispatches it to all applicable methods in the order in which the methods were
    /// registered. The methods can return <b>false</b> to let the dispatcher know that
    /// the notification was not handled and another method needs to be tried instead.
    /// </summary>
    public class RmepObject
    {
        private static Logger logger = new Logger(typeof(RmepObject));
        /// <summary>
        /// Registries are static and shared by every instance, so a handler stays reachable until
        /// RemoveFromGlobalRegistries runs for its owner.
        /// </summary>
        private static Dictionary<Type, List<NotificationHandler>> notificationRegistry = new Dictionary<Type, List<NotificationHandler>>();
        /// <summary>
        /// Every NotificationOrder key is created up front so registration and firing can index the
        /// dictionary without a missing-key check.
        /// </summary>
        private static Dictionary<NotificationOrder, List<ConnectionHandler>> onConnectedRegistry = new Dictionary<NotificationOrder, List<ConnectionHandler>>
        {
            { NotificationOrder.INSTANCE, new List<ConnectionHandler>() },
            { NotificationOrder.GLOBAL, new List<ConnectionHandler>() },
            { NotificationOrder.FACADE, new List<ConnectionHandler>() },
            { NotificationOrder.LIBRARY, new List<ConnectionHandler>() }
        };
        private static Dictionary<NotificationOrder, List<ConnectionHandler>> onDisconnectedRegistry = new Dictionary<NotificationOrder, List<ConnectionHandler>>
        {
            { NotificationOrder.INSTANCE, new List<ConnectionHandler>() },
            { NotificationOrder.GLOBAL, new List<ConnectionHandler>() },
            { NotificationOrder.FACADE, new List<ConnectionHandler>() },
            { NotificationOrder.LIBRARY, new List<ConnectionHandler>() }
        };

        /// <summary>
        /// Non-null only between HandleConnected and HandleDisconnected; IsConnected and both send
        /// methods rely on it.
        /// </summary>
        private static RmepClient connectedClient = null;

        private delegate void ConnectionHandler();

        private delegate bool NotificationHandler(object notification);

        /// <summary>
        /// Registers the handler methods of the new instance.
        /// </summary>
        protected RmepObject()
        {
            // Runs from the base constructor, so subclass handlers get registered before the
            // subclass constructor body has run.
            AddToGlobalRegistries();
        }

        #region Static Connection Management

        /// <summary>
        /// Reference to a client that is currently connected to MENG, null when no connection is available.
        /// </summary>
        public static RmepClient ConnectedClient
        {
            get { return connectedClient; }
        }

        /// <summary>
        /// Indicated whether the library is connected to the MENG server.
        /// </summary>
        public bool IsConnected
        {
            // Reads the shared static client, so every instance reports the same value.
            get { return connectedClient != null; }
        }

        /// <summary>
        /// Fires all OnConnected handlers in the registration order of: library first, facade second,
        /// global subscribers third, instance last. Expected to be called once the connection with server is confirmed.
        /// </summary>
        /// <param name="client">An instance of the client that was connected.</param>
        internal static void HandleConnected(RmepClient client)
        {
            // Set before any handler runs, so handlers can already send requests and see
            // IsConnected as true.
            connectedClient = client;
            // first, notify the library
            foreach (ConnectionHandler handler in onConnectedRegistry[NotificationOrder.LIBRARY].ToArray())
            {
                handler();
            }

            // second, notify the facade
            foreach (ConnectionHandler handler in onConnectedRegistry[NotificationOrder.FACADE].ToArray())
            {
                handler();
            }

            // third, notify global subscribers
            foreach (ConnectionHandler handler in onConnectedRegistry[NotificationOrder.GLOBAL].ToArray())
            {
                handler();
            }

            // last, notify the instance - we want the instance notifications to be notified last and have access
            // to up-to-date library state
            foreach (ConnectionHandler handler in onConnectedRegistry[NotificationOrder.INSTANCE].ToArray())
            {
                handler();
            }
        }

        /// <summary>
        /// Fires all OnDisconnected handlers in the registration order of: instance first, global subscribers second,
        /// facade third, library last. Expected to be called once the connection with server is lost.
        /// </summary>
        /// <param name="client">An instance of the client that was disconnected.</param>
        internal static void HandleDisconnected(RmepClient client)
        {
            // this prevents multiple calls to HandleDisconnected
            if (connectedClient == null)
                return;
            // Cleared before any handler runs, so disconnect handlers see IsConnected as false and
            // their sends are refused.
            connectedClient = null;

            // first, notify the instance - we want the client to initiate unregistration and other
            // cleanup
            foreach (ConnectionHandler handler in onDisconnectedRegistry[NotificationOrder.INSTANCE].ToArray())
            {
                handler();
            }

            // second, notify global notification subscribers
            foreach (ConnectionHandler handler in onDisconnectedRegistry[NotificationOrder.GLOBAL].ToArray())
            {
                handler();
            }

            // third, notify the facade
            foreach (ConnectionHandler handler in onDisconnectedRegistry[NotificationOrder.FACADE].ToArray())
            {
                handler();
            }

            // last, notify the library, so it can clean up the resources
            foreach (ConnectionHandler handler in onDisconnectedRegistry[NotificationOrder.LIBRARY].ToArray())
            {
                handler();
            }
        }


        /// <summary>
        /// Checks whether the RMEP version of the connected MENG client lies within the given range.
        /// </summary>
        /// <param name="from">Minimal supported RMEP version or null if not applicable</param>
        /// <param name="to">Maximum supported RMEP version or null if not applicable</param>
        /// <returns>return true if the version supported by the MENG client matches the specified versions</returns>
        internal static bool CheckVersion(string from = null, string to = null)
        {
            // When no bounds are given the check passes even while disconnected.
            if (from == null && to == null)
                return true;
            // With at least one bound and no known remote version, the check fails.
            if (ConnectedClient == null || ConnectedClient.RemoteVersion == null)
                return false;
            // Both bounds are inclusive; for example, remote 2.1 passes for min "2.0" and max
            // "2.1", but fails for max "2.0".
            return (from == null || ConnectedClient.RemoteVersion.CompareTo(new Version(from)) >= 0) &&
                   (to == null || ConnectedClient.RemoteVersion.CompareTo(new Version(to)) <= 0);
        }

        /// <summary>
        /// Scans only non-public instance methods, so public methods with handler attributes are
        /// never registered. A method whose signature does not match the delegate makes
        /// CreateDelegate throw, and that exception escapes the constructor.
        /// </summary>
        internal void AddToGlobalRegistries()
        {
            // scan class attributes to find notification handlers
            foreach (MethodInfo method in GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                object[] attrs = method.GetCustomAttributes(false);
                foreach (object attr in attrs)
                {
                    if (attr is RmepNotificationHandlerAttribute)
                    {
                        // register the notification handler by the type of notification handled in the registration table
                        Type notificationType = ((RmepNotificationHandlerAttribute)attr).notificationType;
                        NotificationHandler notificationHandler = (NotificationHandler)Delegate.CreateDelegate(
                            typeof(NotificationHandler), this, method);
                        // The first handler for a payload type creates its list; later ones are
                        // appended, and that order is the dispatch order.
                        if (!notificationRegistry.ContainsKey(notificationType))
                        {
                            notificationRegistry[notificationType] = new List<NotificationHandler>();
                        }
                        notificationRegistry[notificationType].Add(notificationHandler);
                    }
                    if (attr is RmepOnConnectedHandlerAttribute)
                    {
                        // register the notification handler by the type of notification handled in the registration table
                        NotificationOrder notificationOrder = ((RmepOnConnectedHandlerAttribute)attr).notificationOrder;
                        ConnectionHandler notificationHandler = (ConnectionHandler)Delegate.CreateDelegate(
                            typeof(ConnectionHandler), this, method);
                        // Duplicates are not filtered, so a method with both connection attributes
                        // is registered in both tables.
                        onConnectedRegistry[notificationOrder].Add(notificationHandler);
                    }

                    if (attr is RmepOnDisconnectedHandlerAttribute)
                    {
                        // register the notification handler by the type of notification handled in the registration table
                        NotificationOrder notificationOrder = ((RmepOnDisconnectedHandlerAttribute)attr).notificationOrder;
                        ConnectionHandler notificationHandler = (ConnectionHandler)Delegate.CreateDelegate(
                            typeof(ConnectionHandler), this, method);
                        onDisconnectedRegistry[notificationOrder].Add(notificationHandler);
                    }
                }
            }
        }

        /// <summary>
        /// Removes every delegate bound to this instance from all three tables. Empty notification
        /// lists are kept as keys, so routing then logs "None of the handlers" rather than "no
        /// handlers".
        /// </summary>
        internal void RemoveFromGlobalRegistries()
        {
            foreach (List<NotificationHandler> notificationHandlers in notificationRegistry.Values)
            {
                // Matches on target identity, so other instances of the same class keep their
                // handlers.
                notificationHandlers.RemoveAll((NotificationHandler x) => { return x.Target == this; });
            }

            foreach (List<ConnectionHandler> notificationHandlers in onConnectedRegistry.Values)
            {
                notificationHandlers.RemoveAll((ConnectionHandler x) => { return x.Target == this; });
            }

            foreach (List<ConnectionHandler> notificationHandlers in onDisconnectedRegistry.Values)
            {
                notificationHandlers.RemoveAll((ConnectionHandler x) => { return x.Target == this; });
            }
        }

        /// <summary>
        /// Static function propagates a received notification to the registered handlers,
        /// stopping at the first handler that handles it. If there are no registered handlers
        /// for the notification, the function logs an error.
        /// </summary>
        /// <param name="payload">RMEP payload to dispatch</param>
        internal static void RouteNotification(object payload)
        {
            // check if we have any registered handlers for this type of notification
            Type payloadType = payload.GetType();
            // Lookup uses the exact runtime type, so a handler registered for a base class or
            // interface never matches.
            if (!notificationRegistry.ContainsKey(payloadType))
            {
                logger.Error("There are no handlers for " + payloadType.Name);
                return;
            }

            // otherwise, call each of the handlers registered in the order of registration
            foreach (NotificationHandler handler in notificationRegistry[payloadType])
            {
                // The first handler that returns true stops dispatch; the remaining handlers are
                // not called.
                if (handler(payload))
                {
                    return;
                }
            }
            logger.Error("None of the handlers was able to handle this instance of " + payloadType.Name);
        }

        #endregion

        #region Request Sending

        /// <summary>
        /// Sends a request through the connected client and reports the outcome to the given handlers.
        /// </summary>
        internal void SendRequest(object request, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // While disconnected the request is dropped and onError is not called, unlike
            // SendRequestGetResultInternal.
            if (connectedClient == null)
            {
                logger.Error("Cannot send " + request.GetType().FullName);
                return;
            }
            // The null timeout is passed to the client as is; how it is resolved is up to the
            // client.
            connectedClient.SendRequest(request,
                new RmepReplyHandler((RmepClient client, object reply) =>
                {
                    // The reply payload is discarded; only completion is reported.
                    if (onSuccess != null)
                        onSuccess(this);
                }),
                new RmepErrorHandler((RmepClient client, RmepError error, object errorInfo) =>
                {
                    if (onError != null)
                        onError(this, error, errorInfo);
                }),
                default(TimeSpan?));
        }

        /// <summary>
        /// Sends a request through the connected client and passes the reply payload to the success handler.
        /// </summary>
        protected void SendRequestGetResultInternal(object request, SuccessWithResultHandlerInternal onSuccess, ErrorHandler onError)
        {
            if (connectedClient == null)
            {
                logger.Error("Cannot send " + request.GetType().FullName);
                // Disconnection is reported through onError as RmepError.DISCONNECT with no error
                // info.
                if (onError != null)
                    onError(this, RmepError.DISCONNECT, null);
                return;
            }
            connectedClient.SendRequest(request,
                new RmepReplyHandler((RmepClient client, object reply) =>
                {
                    if (onSuccess != null)
                        onSuccess(this, reply);
                }),
                new RmepErrorHandler((RmepClient client, RmepError error, object errorInfo) =>
                {
                    if (onError != null)
                        onError(this, error, errorInfo);
                }),
                default(TimeSpan?));
        }

        #endregion
    }
}
