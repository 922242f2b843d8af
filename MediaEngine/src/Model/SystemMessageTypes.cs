/*
 * Registers the system-level payload types with RmepMessage in one pass. These are the empty
 * payload, the version handshake, terminal config and status notifications, log messages and
 * keep-alive.
 */
using MediaEngine.JsonRpc;
using MediaEngine.RMEP;
using Newtonsoft.Json;
using Microsoft.Win32;
using MediaEngine.Utils;
using MediaEngine.Logging;

namespace MediaEngine.Model
{
    public class SystemMessageTypes
    {
        public static void Register()
        {
            RmepMessage.RegisterPayload(typeof(EmptyPayload));

            // The handshake pair: VersionRequest is bound as the request and VersionReply as the
            // reply to the same Version_Request name.
            RmepMessage.RegisterPayload(typeof(VersionRequest));
            RmepMessage.RegisterPayload(typeof(VersionReply));

            RmepMessage.RegisterPayload(typeof(TerminalServerConfig));
            RmepMessage.RegisterPayload(typeof(TerminalConnectionStatus));
            RmepMessage.RegisterPayload(typeof(TerminalInitializationFailure));
            RmepMessage.RegisterPayload(typeof(TerminalSystemEnvironment));
            RmepMessage.RegisterPayload(typeof(TerminalProgramInformation));
            RmepMessage.RegisterPayload(typeof(TerminalLocalSFBProcessCreated));
            RmepMessage.RegisterPayload(typeof(TerminalLocalSFBProcessDeleted));

            // Plain log messages first, then the compressed form and the notification that resets
            // compression.
            RmepMessage.RegisterPayload(typeof(LogMessage));
            RmepMessage.RegisterPayload(typeof(CompressedMessage));
            RmepMessage.RegisterPayload(typeof(CompressionReset));

            RmepMessage.RegisterPayload(typeof(KeepAlive));
        }
   }
}
