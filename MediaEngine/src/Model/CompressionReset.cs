/*
 * Empty notification payload registered as Terminal_Compression_Log_Reset; it declares no fields.
 */
using MediaEngine.JsonRpc;
using MediaEngine.RMEP;
using Newtonsoft.Json;
using Microsoft.Win32;
using MediaEngine.Utils;
using MediaEngine.Logging;

namespace MediaEngine.Model
{
    [RmepPayload(notify = "Terminal_Compression_Log_Reset")]
    internal class CompressionReset
    {
    }
}
