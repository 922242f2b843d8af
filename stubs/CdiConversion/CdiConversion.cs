// Stand-in for the maker's outside library CdiConversion (not available here).
// Four Model enum files (AudioPeripheralType, BandwidthAllocationState, CameraType,
// CSTASessionState) import its namespace with `using CdiConversion;` but call nothing from it,
// so this stand-in only declares the namespace.

namespace CdiConversion
{
}
