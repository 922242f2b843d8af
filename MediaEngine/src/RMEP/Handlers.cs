namespace MediaEngine.RMEP
{
    #region Namespace Inclusions

    using System;
    using Logging;

    #endregion

    /// <summary>
    /// Used to label methods intended to act on notifications received from MediaEngine (Server).
    /// Labeled methods are required to be non-public instance methods that return a bool telling
    /// whether the notification was handled, and accept a single object parameter holding the
    /// notification payload.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class RmepNotificationHandlerAttribute : Attribute
    {
        /// <summary>
        /// Payload type the handler is registered under; only an exact runtime type match reaches
        /// it, because routing looks up payload.GetType() and ignores base types.
        /// </summary>
        public Type notificationType;
    }

    /// <summary>
    /// Use this attribute to mark methods that perform actions once the library
    /// connects to MediaEngine (Server). The methods must take no parameters
    /// and have no meaningful return values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class RmepOnConnectedHandlerAttribute : Attribute
    {
        /// <summary>
        /// Selects which stage of the connected sequence calls the method: library, facade, global,
        /// then instance.
        /// </summary>
        public NotificationOrder notificationOrder;
    }

    /// <summary>
    /// Use this attribute to mark methods that perform actions once the library
    /// loses connection to MediaEngine (Server). The methods must take no parameters
    /// and have no meaningful return values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class RmepOnDisconnectedHandlerAttribute : Attribute
    {
        /// <summary>
        /// Selects which stage of the disconnected sequence calls the method: instance, global,
        /// facade, then library.
        /// </summary>
        public NotificationOrder notificationOrder;
    }
}
