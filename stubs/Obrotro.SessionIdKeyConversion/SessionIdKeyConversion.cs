// Stand-in for the maker's outside library Obrotro.SessionIdKeyConversion (not available here).
// Its only caller is WMI/WMISessionIDKey.cs, which turns the process's session id into the
// session key published with every WMI instance. That call runs in a static initializer, so this
// stand-in never throws.

using System.Globalization;

namespace Obrotro.SessionIdKeyConversion
{
    /// <summary>
    /// Converts a Windows session id into its session key.
    /// </summary>
    public static class SessionIdKeyConversion
    {
        /// <summary>
        /// Returns the session key of a session id: the same id always gives the same key, and
        /// different ids give different keys (the id's 32 bits as eight hexadecimal digits, e.g.
        /// 1 gives "00000001").
        /// </summary>
        public static string SessionIdToSessionKey(int sessionId)
        {
            return sessionId.ToString("X8", CultureInfo.InvariantCulture);
        }
    }
}
