using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.TestingMethods
{
    /// <summary>
    /// Wire name drops the "Set" prefix.
    /// </summary>
    [RmepPayload(request = "ITesting_TestAttr1")]
    public struct SetTestAttr1
    {
        public string TestAttr1;
    }
}
