/*
 * Field-less request payload sent under the KeepAlive name; SystemMessageTypes registers it.
 */
using MediaEngine.JsonRpc;
using MediaEngine.RMEP;
using Newtonsoft.Json;
using Microsoft.Win32;
using MediaEngine.Utils;
using MediaEngine.Logging;

namespace MediaEngine.Model
{
    [RmepPayload(request = "KeepAlive")]
    internal class KeepAlive
    {
    }
}
