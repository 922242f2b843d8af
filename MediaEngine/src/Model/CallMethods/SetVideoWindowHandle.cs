/*
 * Request payload handing a call a native window handle as nint, whose size follows the process's
 * pointer size.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.CallMethods
{
    [RmepPayload(request = "ICall_VideoWindowHandle")]
    public struct SetVideoWindowHandle
    {
        public string CallID;
        public nint VideoWindowHandle;
    }
}
