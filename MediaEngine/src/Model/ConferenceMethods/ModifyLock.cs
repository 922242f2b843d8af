/*
 * Request payload setting a conference's lock on or off through lockValue.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceMethods
{
    [RmepPayload(request = "IConference_ModifyLock")]
    public struct ModifyLock
    {
        public string ID;
        public bool lockValue;
    }
}
