using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.TestingMethods
{
    /// <summary>
    /// Version-gated test method without arguments.
    /// </summary>
    [RmepPayload(request = "ITesting_TestMethod1")]
    public struct TestMethod1
    {
    }
}
