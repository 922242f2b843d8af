using System;
using Newtonsoft.Json;

namespace MediaEngine.Model
{
    /// <summary>
    /// SIP signaling details of one call (CallInfo.SignalingInfo); nothing in the library reads its
    /// contents.
    /// </summary>
    public class CallSignalingInfo
    {
    }
}
