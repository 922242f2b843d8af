/*
 * Plain data holder for endpoint settings, with no logic or checks.
 */
namespace MediaEngine.Model
{
    public class EndpointAttributes
    {
        public bool AcceptSignalingOnlyCalls;
        public string InstanceUUID;
        public string EPID;     
    }
}
