using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.TestingMethods
{
    /// <summary>
    /// Wire name drops the "Set" prefix.
    /// </summary>
    [RmepPayload(request = "ITesting_TestAttr3")]
    public struct SetTestAttr3
    {
        public string TestAttr3;
    }
}
