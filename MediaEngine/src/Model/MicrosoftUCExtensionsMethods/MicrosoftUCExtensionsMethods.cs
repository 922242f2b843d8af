/*
 * The dial-string payloads come as request and reply pairs that share a message name, with each
 * reply field named after its method. SetCallRoutingXML sends the routing XML as one string and
 * has no reply here.
 */
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.MicrosoftUCExtensionsMethods
{
    // MicrosoftUCExtensions RMEP Method Calls

    [RmepPayload(request = "IMicrosoftUCExtensions_IsEmergencyDialString")]
    public struct IsEmergencyDialString
    {
        public string dialString;
    }

    [RmepPayload(reply = "IMicrosoftUCExtensions_IsEmergencyDialString")]
    public struct IsEmergencyDialStringReply
    {
        /// <summary>
        /// The emergency check returns a bool, while normalization returns a string.
        /// </summary>
        public bool IsEmergencyDialString;
    }

    [RmepPayload(request = "IMicrosoftUCExtensions_NormalizeDialString")]
    public struct NormalizeDialString
    {
        public string dialString;
    }

    [RmepPayload(reply = "IMicrosoftUCExtensions_NormalizeDialString")]
    public struct NormalizeDialStringReply
    {
        public string NormalizeDialString;
    }

    [RmepPayload(request = "IMicrosoftUCExtensions_CallRoutingXML")]
    public struct SetCallRoutingXML
    {
        public string CallRoutingXML;
    }

}
