namespace MediaEngine.RMEP
{
    #region Namespace Inclusions

    using System;

    #endregion

    /// <summary>
    /// Type of an RMEP message; written on the wire by name.
    /// </summary>
    public enum RmepMessageType
    {
        REQUEST,
        REPLY,
        NOTIFY,
        FAULT,
        UNDEFINED
    }

    /// <summary>
    /// Stage of the connected/disconnected sequence that calls a handler; INSTANCE when not set.
    /// </summary>
    public enum NotificationOrder
    {
        INSTANCE = 0,
        GLOBAL,
        FACADE,
        LIBRARY
    }

    /// <summary>
    /// Why a request failed.
    /// </summary>
    public enum RmepError
    {
        /// <summary>The engine answered the request with a FAULT; the error info is its payload.</summary>
        FAULT,
        /// <summary>The connection was lost, or was not there, before the reply arrived.</summary>
        DISCONNECT,
        /// <summary>No reply arrived within the request's timeout.</summary>
        TIMEOUT
    }

    /// <summary>
    /// State of the connection between the library and the Media Engine.
    /// </summary>
    public enum ClientStatus
    {
        Connecting,
        Connected,
        Disconnected,
        Reconnecting
    }

    public delegate void SuccessHandler(RmepObject sender);

    public delegate void ErrorHandler(RmepObject sender, RmepError error, object errorInfo);

    public delegate void SuccessWithResultHandlerInternal(RmepObject sender, object result);

    public delegate void RmepReplyHandler(RmepClient client, object reply);

    public delegate void RmepErrorHandler(RmepClient client, RmepError error, object errorInfo);
}
