/*
 * Field-less notification payload for Terminal_InitializationFailure; the event carries no data
 * fields.
 */
using MediaEngine.JsonRpc;
using MediaEngine.RMEP;
using Newtonsoft.Json;
using Microsoft.Win32;
using MediaEngine.Utils;
using MediaEngine.Logging;


namespace MediaEngine.Model
{
    [RmepPayload(notify = "Terminal_InitializationFailure")]
    internal class TerminalInitializationFailure
    {

    }
}
