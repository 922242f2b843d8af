/*
 * Wraps an SDP body as a session data part with a generated content id and the application/sdp
 * content type.
 */
using System;
using SFB.MediaManagerEx;

namespace SFBConnector
{
    class MediaSessionDataExImpl : IMediaSessionDataEx
    {
        public MediaSessionDataExImpl(string sdp, string domain)
        {
            if (domain == null || domain == "")
                domain = Guid.NewGuid().ToString("N");
            // The id has the form <32 hex digits@domain>. When the domain is null or empty, a
            // second GUID takes its place.
            ContentId = "<" + Guid.NewGuid().ToString("N") + "@" + domain + ">";
            ContentType = "application/sdp";
            DataBlob = sdp;
        }

        public string ContentId { get; set; }
        public string ContentType { get; set; }
        public string DataBlob { get; set; }
        public string MsAcceptedContentId { get; set; }
    }
}
