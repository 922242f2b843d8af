using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.TestingMethods
{
    /// <summary>
    /// Version-gated test method without arguments.
    /// </summary>
    [RmepPayload(request = "ITesting_TestMethod2")]
    public struct TestMethod2
    {
    }
}
