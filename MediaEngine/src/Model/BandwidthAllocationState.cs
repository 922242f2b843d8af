/*
 * Enumerates bandwidth allocation states: initial, allocated and restricted.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;
using CdiConversion;

namespace MediaEngine.Model
{
    public enum BandwidthAllocationState
    {
        BWAS_INIT,
        BWAS_ALLOCATED,
        BWAS_RESTRICTED
    }
}
