/*
 * Enumerates audio peripheral kinds: handset, speakerphone, headset, Bluetooth, or an audio file
 * used as the source.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;
using CdiConversion;

namespace MediaEngine.Model
{
    public enum AudioPeripheralType
    {
        HANDSET,
        SPEAKERPHONE,
        HEADSET,
        BLUETOOTH,
        AUDIO_FILE_SOURCE
    }
}
