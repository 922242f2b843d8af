/*
 * Feedback sounds identified by implicit values from 0, starting with a custom file sound and
 * covering dial and busy tones, ringing variants, DTMF keys, and call, message and device-test
 * cues.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_FEEDBACK_SOUND")]
    public enum MM_EX_FEEDBACK_SOUND
    {
        MM_EX_CUSTOM_FILE_SOUND,
        MM_EX_ABBREVIATED_DIALTONE_SOUND,
        MM_EX_APPINVITE_SOUND,
        MM_EX_BUSY_SOUND,
        MM_EX_CALL_REDIRECTED_SOUND,
        MM_EX_CALL_ENDED_SOUND,
        MM_EX_CONNECTING_SOUND,
        MM_EX_IM_INVITE_SOUND,
        MM_EX_DELEGATE_RINGING_SOUND,
        MM_EX_DIALTONE_SOUND,
        /// <summary>
        /// DTMF sounds 0 to 9 hold values 10 to 19, so digit d maps to MM_EX_DTMF0_SOUND plus d;
        /// pound is 20 and star 21, the reverse of the star-then-pound order in MM_EX_DTMF_TONE.
        /// </summary>
        MM_EX_DTMF0_SOUND,
        MM_EX_DTMF1_SOUND,
        MM_EX_DTMF2_SOUND,
        MM_EX_DTMF3_SOUND,
        MM_EX_DTMF4_SOUND,
        MM_EX_DTMF5_SOUND,
        MM_EX_DTMF6_SOUND,
        MM_EX_DTMF7_SOUND,
        MM_EX_DTMF8_SOUND,
        MM_EX_DTMF9_SOUND,
        MM_EX_DTMF_POUND_SOUND,
        MM_EX_DTMF_STAR_SOUND,
        MM_EX_FAST_BUSY_SOUND,
        MM_EX_FULL_SCREEN_RINGING_SOUND,
        MM_EX_HOWLER_SOUND,
        MM_EX_IM_RECEIVED_SOUND,
        MM_EX_MUTING_SOUND,
        MM_EX_ON_HOLD_SOUND,
        MM_EX_PRESENCE_TOAST_SOUND,
        MM_EX_PRIVATE_LINE_RINGING_SOUND,
        MM_EX_RESPONSE_GROUP_RINGING_SOUND,
        MM_EX_RINGBACK_SOUND,
        MM_EX_RINGING_SOUND,
        MM_EX_SECONDCALL_SOUND,
        MM_EX_TEAM_RINGING_SOUND,
        MM_EX_UNTAG_CONTACT_SOUND,
        MM_EX_VIDEO_ADDED_SOUND,
        MM_EX_CONFERENCE_JOINED_SOUND,
        MM_EX_VIDEO_CALL_RINGING_SOUND,
        MM_EX_LOBBY_WAITING_SOUND,
        MM_EX_VOICEMAIL_SOUND,
        MM_EX_AUDIO_DEVICE_TEST_SOUND,
    }
}
