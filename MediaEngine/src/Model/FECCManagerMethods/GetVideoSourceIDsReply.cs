/*
 * Reply holding the video source IDs as a list of bytes, so each ID lies between 0 and 255.
 */
using System.Collections.Generic;
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.FECCManagerMethods
{
    [RmepPayload(reply = "IFECCManager_GetVideoSourceIDs")]
    public struct GetVideoSourceIDsReply
    {
        public List<byte> GetVideoSourceIDs;
    }
}
