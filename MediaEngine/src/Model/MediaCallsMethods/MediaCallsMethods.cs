/*
 * The CreateNewCall request and its reply share one message name and are told apart only by the
 * attribute's request or reply property. The reply returns CallID.
 */
using System.Linq.Expressions;
using MediaEngine.RMEP;

namespace MediaEngine.Model.MediaCallsMethods
{
    // MediaCalls RMEP Method Calls

    [RmepPayload(request = "IMediaCalls_CreateNewCall")]
    public struct CreateNewCall
    {
        public string callID;
        public string localURL;
        public string remoteURL;
    }

    [RmepPayload(reply = "IMediaCalls_CreateNewCall")]
    public struct CreateNewCallReply
    {
        public string CallID;
    }
}
