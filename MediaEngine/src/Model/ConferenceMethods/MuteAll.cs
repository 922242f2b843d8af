/*
 * Request payload muting a conference, with the bIncludingSelf flag for whether self is included.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceMethods
{
    [RmepPayload(request = "IConference_MuteAll")]
    public struct MuteAll
    {
        public string ID;
        public bool bIncludingSelf;
    }
}
