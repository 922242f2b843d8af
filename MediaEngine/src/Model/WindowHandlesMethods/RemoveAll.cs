using MediaEngine.RMEP;
using Newtonsoft.Json;

namespace MediaEngine.Model.WindowHandlesMethods
{
    /// <summary>
    /// Asks the engine to remove all video window handles.
    /// </summary>
    [RmepPayload(request = "IWindowHandles_RemoveAll")]
    public struct RemoveAll
    {
    }
}
