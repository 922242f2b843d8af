/*
 * Request payload naming by ID the conference to create a call for.
 */
using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.ConferenceMethods
{
    [RmepPayload(request = "IConference_CreateCall")]
    public struct CreateCall
    {
        public string ID;
    }
}
