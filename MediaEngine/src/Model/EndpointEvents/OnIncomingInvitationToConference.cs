/*
 * Notification payload for a conference invitation: the conference ID, the correlated call ID, the
 * inviter's URI and display name, and the inviter's media mode.
 */
using Microsoft.Win32;
using MediaEngine.Logging;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using Newtonsoft.Json;

namespace MediaEngine.Model.EndpointEvents
{
    [RmepPayload(notify = "IEndpointEvents_OnIncomingInvitationToConference")]
    public class OnIncomingInvitationToConference
    {
        public string conference_ID;
        public string correlatedCall_CallID;
        public string inviteFromURI;
        public string inviteFromDisplayName;
        public DVParticipantMediaMode enumInvitationFromMediaMode;
    }
}
