using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.TestingMethods
{
    /// <summary>
    /// Wire name drops the "Set" prefix.
    /// </summary>
    [RmepPayload(request = "ITesting_TestAttr2")]
    public struct SetTestAttr2
    {
        public string TestAttr2;
    }
}
