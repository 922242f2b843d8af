using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.TestingMethods
{
    /// <summary>
    /// Version-gated test method; param2 is nullable.
    /// </summary>
    [RmepPayload(request = "ITesting_TestParams2")]
    public struct TestParams2
    {
        public string param1;
        public int? param2;
    }
}
