/*
 * Defines the integer enumerations the media interfaces use for media direction and type, events
 * and their causes, call quality, negotiation results, platform property IDs, presence, security,
 * VDI pairing and video settings. Every member has an explicit value. The values, not the names,
 * are what pass between managed and native code, so changing or reusing one breaks agreement with
 * the native side. Each enum carries the same TypeIdentifier GUID scope as the event types, which
 * makes it equivalent to an enum declared elsewhere with the same identifier. A default or unset
 * field of any of these enums holds 0, which is a named member in some enums and unnamed in
 * others.
 */
namespace SFB.MediaManagerEx {
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// An unset direction reads as MM_EX_MD_NONE. CAPTURE=1 and RENDER=2 are distinct bits, but no
    /// member names their combination 3.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_MEDIA_DIRECTION")]
    public enum MM_EX_MEDIA_DIRECTION {
        
        MM_EX_MD_NONE=0,
        
        MM_EX_MD_CAPTURE=1,
        
        MM_EX_MD_RENDER=2,
    }
    
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_MEDIA_EVENT")]
    public enum MM_EX_MEDIA_EVENT {
        
        MM_EX_ME_NOTHING=0,
        
        MM_EX_ME_STREAM_CREATED=1,
        
        MM_EX_ME_STREAM_REMOVED=2,
        
        MM_EX_ME_STREAM_STARTED=3,
        
        MM_EX_ME_STREAM_ACTIVE=4,
        
        MM_EX_ME_STREAM_INACTIVE=5,
        
        MM_EX_ME_STREAM_STOPPED=6,
        
        MM_EX_ME_STREAM_FAIL=7,
        
        MM_EX_ME_DEVICE_CHANGE=8,
        
        MM_EX_ME_VOLUME_CHANGE=9,
        
        MM_EX_ME_REQUEST_RELEASE_WAVEBUF=10,
        
        MM_EX_ME_LOSSRATE=11,
        
        MM_EX_ME_BANDWIDTH=12,
        
        MM_EX_ME_NETWORK_QUALITY=13,
        
        MM_EX_ME_T120_FAIL=14,
        
        MM_EX_ME_INTENSITY=15,
        
        MM_EX_ME_DEVICECOLLECTION_CHANGED=16,
        
        MM_EX_ME_FILESINK_FILESTARTED=17,
        
        MM_EX_ME_FILESINK_FILESTOPPED=18,
        
        MM_EX_ME_FILESINK_FRAMEDROPPED=19,
        
        MM_EX_ME_FILESINK_FILEWRITE=20,
        
        /// <summary>
        /// MM_EX_ME_LAST is one past the highest event. The values run from 0 to 20 without gaps,
        /// so a value names an event exactly when 0 &lt;= value &lt; 21, and LAST equals the number
        /// of members before it.
        /// </summary>
        MM_EX_ME_LAST=21,
    }
    
    /// <summary>
    /// Causes run contiguously from 0 to 25, and an unset cause reads as MM_EX_ME_CAUSE_UNKNOWN.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_MEDIA_EVENT_CAUSE")]
    public enum MM_EX_MEDIA_EVENT_CAUSE {
        
        MM_EX_ME_CAUSE_UNKNOWN=0,
        
        MM_EX_ME_CAUSE_RECOVERED=1,
        
        MM_EX_ME_CAUSE_TIMEOUT=2,
        
        MM_EX_ME_CAUSE_BAD_DEVICE=3,
        
        MM_EX_ME_CAUSE_NO_DEVICE=4,
        
        MM_EX_ME_CAUSE_CONNECTIVITY_CHECK_FAILURE=5,
        
        MM_EX_ME_CAUSE_CONNECTIVITY_CHECK_FAILURE_FROM_BANDWIDTH_RESTRICTION=6,
        
        MM_EX_ME_CAUSE_LOCAL_REQUEST=7,
        
        MM_EX_ME_CAUSE_REMOTE_REQUEST=8,
        
        MM_EX_ME_CAUSE_QUALITY_OF_SERVICE=9,
        
        MM_EX_ME_CAUSE_PLUG_AND_PLAY=10,
        
        MM_EX_ME_CAUSE_HOLD=11,
        
        MM_EX_ME_CAUSE_LOSSRATE=12,
        
        MM_EX_ME_CAUSE_BANDWIDTH=13,
        
        MM_EX_ME_CAUSE_NETWORK_QUALITY=14,
        
        MM_EX_ME_CAUSE_CRYPTO=15,
        
        MM_EX_ME_CAUSE_PACKET_LOSS=16,
        
        MM_EX_ME_CAUSE_CONNECTION_DROPPED=17,
        
        MM_EX_ME_CAUSE_T120_INITIALIZE=18,
        
        MM_EX_ME_CAUSE_T120_OUTGOING_CALL=19,
        
        MM_EX_ME_CAUSE_T120_INCOMING_CALL=20,
        
        MM_EX_ME_CAUSE_T120_START_APPLET=21,
        
        MM_EX_ME_CAUSE_NO_PORT=22,
        
        MM_EX_ME_CAUSE_PORT_MAPPING_FAILED=23,
        
        MM_EX_ME_CAUSE_FILESINK_NORMAL=24,
        
        MM_EX_ME_CAUSE_FILESINK_NETWORK=25,
    }
    
    /// <summary>
    /// An unset network type reads as UNKNOWN=0. The two known kinds are 1 and 2.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_MEDIA_LOCATION_NETWORK_TYPE")]
    public enum MM_EX_MEDIA_LOCATION_NETWORK_TYPE {
        
        MM_EX_ML_NETWORK_TYPE_UNKNOWN=0,
        
        MM_EX_ML_NETWORK_TYPE_WIRED=1,
        
        MM_EX_ML_NETWORK_TYPE_WIRELESS=2,
    }
    
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_MEDIA_PARAMETER_CHANGE")]
    public enum MM_EX_MEDIA_PARAMETER_CHANGE {
        
        MM_EX_MPC_NO_CHANGE=0,
        
        MM_EX_MPC_NEW_MODALITY=1,
        
        MM_EX_MPC_OTHER_CHANGES=2,
    }
    
    /// <summary>
    /// Only two members exist, and an unset parameter type reads as MM_EX_MPT_OFFERRED=0.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_MEDIA_PARAMETER_TYPE")]
    public enum MM_EX_MEDIA_PARAMETER_TYPE {
        
        MM_EX_MPT_OFFERRED=0,
        
        MM_EX_MPT_NEGOTIATED=1,
    }
    
    /// <summary>
    /// GOOD is 0 while UNKNOWN is 3, so a default or unset field reads as good quality rather than
    /// unknown. Comparing values orders the graded levels GOOD (0) &lt; POOR (1) &lt; BAD (2), and
    /// UNKNOWN sits above all three.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_MEDIA_QUALITY")]
    public enum MM_EX_MEDIA_QUALITY {
        
        MM_EX_MQ_GOOD=0,
        
        MM_EX_MQ_POOR=1,
        
        MM_EX_MQ_BAD=2,
        
        MM_EX_MQ_UNKNOWN=3,
    }
    
    /// <summary>
    /// No member has the value 0, so default(MM_EX_MEDIA_QUALITY_CHANGE_EVENT_TYPE) is an unnamed
    /// value and Enum.IsDefined returns false for it. The main members run contiguously from 1 to
    /// 28.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_MEDIA_QUALITY_CHANGE_EVENT_TYPE")]
    public enum MM_EX_MEDIA_QUALITY_CHANGE_EVENT_TYPE {
        
        MM_EX_MQT_NETWORK_PACKETLOSS=1,
        
        MM_EX_MQT_NETWORK_JITTER=2,
        
        MM_EX_MQT_NETWORK_PACKETREORDER=3,
        
        MM_EX_MQT_NETWORK_DELAY=4,
        
        MM_EX_MQT_NETWORK_BANDWIDTHLOW=5,
        
        MM_EX_MQT_NETWORK_RATEMATCHING=6,
        
        MM_EX_MQT_NETWORK_SENDQUALITY=7,
        
        MM_EX_MQT_NETWORK_RECVQUALITY=8,
        
        MM_EX_MQT_NETWORK_ETHERNET_INTERFACE_USED=9,
        
        MM_EX_MQT_NETWORK_WLAN_INTERFACE_USED=10,
        
        MM_EX_MQT_NETWORK_WWAN_INTERFACE_USED=11,
        
        MM_EX_MQT_CPU_INSUFFICIENT=12,
        
        MM_EX_MQT_DEVICE_HALFDUPLEXAEC=13,
        
        MM_EX_MQT_DEVICE_CAPTURE_NOTFUNCTIONING=14,
        
        MM_EX_MQT_DEVICE_RENDER_NOTFUNCTIONING=15,
        
        MM_EX_MQT_DEVICE_GLITCHES=16,
        
        MM_EX_MQT_DEVICE_LOWSNR=17,
        
        MM_EX_MQT_DEVICE_LOWSPEECHLEVEL=18,
        
        MM_EX_MQT_DEVICE_CLIPPING=19,
        
        MM_EX_MQT_DEVICE_ECHO=20,
        
        MM_EX_MQT_DEVICE_NEARENDTOECHORATIO=21,
        
        MM_EX_MQT_DEVICE_MULTIPLEENDPOINTS=22,
        
        MM_EX_MQT_DEVICE_HOWLING=23,
        
        MM_EX_MQT_DEVICE_RENDER_ZERO_VOLUME=24,
        
        MM_EX_MQT_DEVICE_RENDER_MUTE=25,
        
        MM_EX_MQT_PRE_CALL_QUALITY_DIAGNOSTIC=26,
        
        MM_EX_MQT_NETWORK_SEND_CATASTROPHIC=27,
        
        MM_EX_MQT_NETWORK_RECV_CATASTROPHIC=28,
        
        /// <summary>
        /// After 28 the values jump to 9000, which keeps this block apart from the main range.
        /// MM_EX_MQ_BEGIN_DEPRECATED_VALUES marks where the block starts, and the three members
        /// after it take 9001 to 9003.
        /// </summary>
        MM_EX_MQ_BEGIN_DEPRECATED_VALUES=9000,
        
        MM_EX_MQ_NETWORK_QUALITY_CHANGE=9001,
        
        MM_EX_MQ_BANDWIDTH_QUALITY_CHANGE=9002,
        
        MM_EX_MQ_DEVICE_QUALITY_CHANGE=9003,
    }
    
    /// <summary>
    /// Each nonzero member is a different single bit, from 2^16 (65536) up to 2^20 (1048576), and
    /// NONE is 0. The enum has no Flags attribute, so ToString on an OR such as AUDIO|VIDEO
    /// (196608) prints the number rather than member names.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_MEDIA_TYPE")]
    public enum MM_EX_MEDIA_TYPE {
        
        MM_EX_MT_NONE=0,
        
        MM_EX_MT_AUDIO=65536,
        
        MM_EX_MT_VIDEO=131072,
        
        MM_EX_MT_DATA=262144,
        
        MM_EX_MT_MESSAGE=524288,
        
        MM_EX_MT_APPLICATION_SHARING=1048576,
    }
    
    /// <summary>
    /// SUCCESS is 0 and therefore also the default. Every other value from 1 to 7 names a different
    /// failure, so comparing against MM_EX_NS_SUCCESS separates success from all of them.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_NEGOTIATION_STATUS")]
    public enum MM_EX_NEGOTIATION_STATUS {
        
        MM_EX_NS_SUCCESS=0,
        
        MM_EX_NS_LOCAL_INTERNAL_ERROR=1,
        
        MM_EX_NS_REMOTE_INTERNAL_ERROR=2,
        
        MM_EX_NS_OFFER_NOT_ACCEPTABLE=3,
        
        MM_EX_NS_OFFER_DECLINED=4,
        
        MM_EX_NS_LOCAL_CANCEL=5,
        
        MM_EX_NS_REMOTE_CANCEL=6,
        
        MM_EX_NS_REMOTE_MIME_UNSUPPORTED=7,
    }
    
    /// <summary>
    /// Property IDs are sparse and not in ascending order; for example, SENDCROPTYPE (69639) is
    /// declared between 67590 and 67592. These values cannot serve as array indexes or a contiguous
    /// range. No member is 0, so an unset property ID matches none of them.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_PLATFORM_PROPERTY")]
    public enum MM_EX_PLATFORM_PROPERTY {
        
        MM_EX_PLATFORM_PROPERTY_TRACING_ENABLED=67585,
        
        MM_EX_PLATFORM_PROPERTY_QOS_ENABLED=67586,
        
        MM_EX_PLATFORM_PROPERTY_AEC_ENABLED=67587,
        
        MM_EX_PLATFORM_PROPERTY_SILENCESUPPRESSIONONLOCAL_ENABLED=67588,
        
        MM_EX_PLATFORM_PROPERTY_TYPINGSUPPRESSION_ENABLED=67589,
        
        MM_EX_PLATFORM_PROPERTY_LONGRANGESPEAKERPHONEOPTIMIZATIONS_ENABLED=67590,
        
        MM_EX_PLATFORM_PROPERTY_SENDCROPTYPE=69639,
        
        MM_EX_PLATFORM_PROPERTY_OPENCAMERAINMAXRESOLUTION=67592,
        
        MM_EX_PLATFORM_PROPERTY_HARDWAREACCELERATION_ENABLED=67593,
        
        MM_EX_PLATFORM_PROPERTY_TRACEROUTE_ENABLED=67594,
        
        MM_EX_PLATFORM_PROPERTY_ICEVERSIONS=68619,
        
        MM_EX_PLATFORM_PROPERTY_INETCONFIG=68620,
        
        MM_EX_PLATFORM_PROPERTY_ICESERVERS=71693,
        
        MM_EX_PLATFORM_PROPERTY_MEDIASETTINGS=70670,
        
        MM_EX_PLATFORM_PROPERTY_SELF_LOCATION=69647,
        
        MM_EX_PLATFORM_PROPERTY_STEREOCONFIGURATION=68624,
        
        MM_EX_PLATFORM_PROPERTY_ROTATION=69649,
        
        MM_EX_PLATFORM_PROPERTY_MAXVIDEODECODINGSESSIONCOUNT=101394,
        
        MM_EX_PLATFORM_PROPERTY_MAXVIDEOCHANNELCOUNT=101395,
        
        MM_EX_PLATFORM_PROPERTY_SUBSCRIPTION_VIDEO_SUPPORTED=100372,
        
        MM_EX_PLATFORM_PROPERTY_LOCATION=104469,
        
        MM_EX_PLATFORM_PROPERTY_SFBSERVERS=71702,
        
        MM_EX_PLATFORM_PROPERTY_USER_DOMAIN=66583,
        
        MM_EX_PLATFORM_PROPERTY_QOE_ENABLED=67608,
        
        MM_EX_PLATFORM_PROPERTY_USER_AGENT=99353,
        
        MM_EX_PLATFORM_PROPERTY_AGC_ENABLED=67610,
        
        MM_EX_PLATFORM_PROPERTY_VDI_THIN_CLIENT_LOCATION=69659,
    }
    
    /// <summary>
    /// NOTSET=0 is what an unset presence field holds, which keeps it apart from ONLINE and the
    /// other states, numbered 1 to 8.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_PRESENCE_STATE")]
    public enum MM_EX_PRESENCE_STATE {
        
        MM_EX_PRESENCE_STATE_NOTSET=0,
        
        MM_EX_PRESENCE_STATE_ONLINE=1,
        
        MM_EX_PRESENCE_STATE_IDLE=2,
        
        MM_EX_PRESENCE_STATE_BUSY=3,
        
        MM_EX_PRESENCE_STATE_IDLEBUSY=4,
        
        MM_EX_PRESENCE_STATE_AWAY=5,
        
        MM_EX_PRESENCE_STATE_DND=6,
        
        MM_EX_PRESENCE_STATE_OFFLINE=7,
        
        MM_EX_PRESENCE_STATE_ONLINEIDLE=8,
    }
    
    /// <summary>
    /// No member is 0, so an unset MM_EX_SECURITY_LEVEL lies outside 1 to 3 and equals none of
    /// UNSUPPORTED, SUPPORTED or REQUIRED.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_SECURITY_LEVEL")]
    public enum MM_EX_SECURITY_LEVEL {
        
        MM_EX_SECL_UNSUPPORTED=1,
        
        MM_EX_SECL_SUPPORTED=2,
        
        MM_EX_SECL_REQUIRED=3,
    }
    
    /// <summary>
    /// DEFAULT is 0, so an unset security mode is MM_EX_SM_DEFAULT rather than FIPS_SECURE.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_SECURITY_MODE")]
    public enum MM_EX_SECURITY_MODE {
        
        MM_EX_SM_DEFAULT=0,
        
        MM_EX_SM_FIPS_SECURE=1,
    }
    
    /// <summary>
    /// An unset pairing state reads as DISCONNECTED=0. CONNECTING and CONNECTED follow at 1 and 2.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_VDI_PAIRING_STATE")]
    public enum MM_EX_VDI_PAIRING_STATE {
        
        MM_EX_VDI_PAIRING_STATE_DISCONNECTED=0,
        
        MM_EX_VDI_PAIRING_STATE_CONNECTING=1,
        
        MM_EX_VDI_PAIRING_STATE_CONNECTED=2,
    }
    
    /// <summary>
    /// SINK is 0, so an unset device type reads as a sink. The source kinds take 1 to 5.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_VIDEO_DEVICE_TYPE")]
    public enum MM_EX_VIDEO_DEVICE_TYPE {
        
        MM_EX_VDT_SINK=0,
        
        MM_EX_VDT_UNKNOWN_SOURCE=1,
        
        MM_EX_VDT_EXTERNAL_CAMERA=2,
        
        MM_EX_VDT_FRONT_FACING_CAMERA=3,
        
        MM_EX_VDT_BACK_FACING_CAMERA=4,
        
        MM_EX_VDT_SCREEN_SCRAPER=5,
    }
    
    /// <summary>
    /// An unset source type reads as MM_EX_VST_UNKNOWN=0.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_VIDEO_SOURCE_TYPE")]
    public enum MM_EX_VIDEO_SOURCE_TYPE {
        
        MM_EX_VST_UNKNOWN=0,
        
        MM_EX_VST_INTEGRATED=1,
        
        MM_EX_VST_EXTERNAL=2,
        
        MM_EX_VST_VIRTUAL=3,
    }
    
    /// <summary>
    /// PEER_DRIVEN is 0, so an unset subscription mode means peer-driven rather than AUTO (1) or
    /// MANUAL (2).
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_VIDEO_SUBSCRIPTION_MODE")]
    public enum MM_EX_VIDEO_SUBSCRIPTION_MODE {
        
        MM_EX_VSM_PEER_DRIVEN=0,
        
        MM_EX_VSM_AUTO=1,
        
        MM_EX_VSM_MANUAL=2,
    }
}
