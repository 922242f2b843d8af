/*
 * Enumerates the DVAS_ session states: invalid, idle, inviting, receiving, established and
 * finished.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;
using CdiConversion;

namespace MediaEngine.Model
{
    public enum CSTASessionState
    {
        DVAS_INVALID,
        DVAS_IDLE,
        DVAS_INVITING,
        DVAS_RECEIVING,
        DVAS_ESTABLISHED,
        DVAS_FINISHED
    }
}
