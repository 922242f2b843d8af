/*
 * Field-less notification payload for Terminal_Local_SFB_Process_Created, paired with a matching
 * Deleted payload.
 */
using MediaEngine.JsonRpc;
using MediaEngine.RMEP;
using Newtonsoft.Json;
using Microsoft.Win32;
using MediaEngine.Utils;
using MediaEngine.Logging;

namespace MediaEngine.Model
{
    [RmepPayload(notify = "Terminal_Local_SFB_Process_Created")]
    internal class TerminalLocalSFBProcessCreated
    {
    }
}
