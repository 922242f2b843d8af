/*
 * Holds the process's session identity and the WMI instance class that WmiClient fills and sends.
 * WMISessionIDKey is a singleton built once per process from the current process's session id,
 * with a key string derived from it by SessionIdKeyConversion. Each Obrotro_HDXRTConnector copies
 * those three values when constructed, and its public fields are the properties it exposes as an
 * instrumentation instance. Its update methods fill groups of fields from RmepClient data,
 * replacing the user name and computer name with fixed placeholders unless the caller passes the
 * unmask flag. MyInstaller lets an installer register the assembly's instrumentation schema.
 */
using Obrotro.SessionIdKeyConversion;
using MediaEngine.RMEP;
using System;
using System.Diagnostics;
using System.Management.Instrumentation;

namespace MediaEngine.WMI
{

    public class WMISessionIDKey
    {
        /// <summary>
        /// Built by the static initializer on first use of the type, so the session values are read
        /// once and stay fixed for the life of the process.
        /// </summary>
        private static readonly WMISessionIDKey instance = new WMISessionIDKey();

        public static WMISessionIDKey Instance { get { return instance; } }


        private WMISessionIDKey()
        {
            // The Windows session the current process runs in.
            SessionID = Process.GetCurrentProcess().SessionId;
            SessionKey = SessionIdKeyConversion.SessionIdToSessionKey(SessionID).ToString();
            // Always true when built here; the internal setters let only this assembly change
            // these values later.
            Supported = true;
        }

        public int SessionID { get; internal set; }
        public string SessionKey { get; internal set; }
        public bool Supported { get; internal set; }
    }

    /// <summary>
    /// RunInstaller(true) makes install tools run this installer, and
    /// DefaultManagementProjectInstaller registers the schema of the assembly's instrumented
    /// classes.
    /// </summary>
    [System.ComponentModel.RunInstaller(true)]
    public class MyInstaller : DefaultManagementProjectInstaller
    {
    }

    /// <summary>
    /// An Instance instrumentation class: each object is one WMI instance, and its public fields
    /// are what consumers see.
    /// </summary>
    [InstrumentationClass(InstrumentationType.Instance)]
    public class Obrotro_HDXRTConnector
	{

        /// <summary>
        /// The Randomized Client ID for RTC
        /// </summary>
        public string RTC_ClientID;
        /// <summary>
        /// Holds the real user name only when unmasking is enabled, otherwise "Session User".
        /// </summary>
        public string RTC_User;
        public string RTC_Status;
        public string RTC_Version;

        public string RTC_OS_Name;
        public string RTC_OS_Version;
        public int RTC_OS_Bitness;

        public int RTC_HostApplication_ProcessId;
        public string RTC_HostApplication_Name;
        public string RTC_HostApplication_Version;
        public int RTC_HostApplication_Bitness;

        public string RTME_Version;
        public string RTME_OS_Name;
        public string RTME_OS_Version;
        public int RTME_OS_Bitness;
        public string RTME_ComputerName;
        public string RTME_DisplayDevice;

        public bool RTC_RTME_VersionMismatch;

        /// <summary>
        /// The bandwidth reported by the RTME
        /// </summary>
        public int RTME_MBPS;

        /// <summary>
        /// Graphics Card Vendor on the RTME
        /// </summary>
        public string RTME_GPU_vendor;

        /// <summary>
        /// Whether the GPU Encoding option is enabled on the RTME
        /// </summary>
        public bool RTME_GPU_encoding;

        /// <summary>
        /// Whether the GPU Decoding option is enabled on the RTME
        /// </summary>
        public bool RTME_GPU_decoding;

        /// <summary>
        /// The Session ID for the current session
        /// </summary>
        public int SessionID;

        /// <summary>
        /// The Session Key for the current session derived from the Session ID
        /// </summary>
        public string SessionKey;

        /// <summary>
        /// Whether the Session ID and Session Key are supported
        /// </summary>
        public bool Supported;

        /// <summary>
        /// Every connector starts with the process's session id, key and support flag from the
        /// singleton, so WmiClient never sets them itself.
        /// </summary>
        public Obrotro_HDXRTConnector()
        {
            SessionID = WMISessionIDKey.Instance.SessionID;
            SessionKey = WMISessionIDKey.Instance.SessionKey;
            Supported = WMISessionIDKey.Instance.Supported;
        }

		/// <summary>
		/// A null source leaves this object unchanged. Otherwise every field is overwritten,
		/// including RTC_ClientID and the session values, so the target becomes a field-by-field
		/// duplicate of the source.
		/// </summary>
		internal void CopyFrom(Obrotro_HDXRTConnector obj)
		{
			if (obj == null)
				return;

			this.RTC_ClientID = obj.RTC_ClientID;
            this.RTC_User = obj.RTC_User;
			this.RTC_Status = obj.RTC_Status;
			this.RTC_Version = obj.RTC_Version;
			this.RTC_HostApplication_ProcessId = obj.RTC_HostApplication_ProcessId;
			this.RTC_OS_Name = obj.RTC_OS_Name;
			this.RTC_OS_Version = obj.RTC_OS_Version;
			this.RTC_OS_Bitness = obj.RTC_OS_Bitness;
			this.RTC_HostApplication_Name = obj.RTC_HostApplication_Name;
			this.RTC_HostApplication_Version = obj.RTC_HostApplication_Version;
			this.RTC_HostApplication_Bitness = obj.RTC_HostApplication_Bitness;
			this.RTME_Version = obj.RTME_Version;
			this.RTME_OS_Name = obj.RTME_OS_Name;
			this.RTME_OS_Version = obj.RTME_OS_Version;
			this.RTME_OS_Bitness = obj.RTME_OS_Bitness;
			this.RTME_ComputerName = obj.RTME_ComputerName;
            this.RTME_DisplayDevice = obj.RTME_DisplayDevice;
            this.RTME_MBPS = obj.RTME_MBPS;

            this.RTME_GPU_vendor = obj.RTME_GPU_vendor;
            this.RTME_GPU_encoding = obj.RTME_GPU_encoding;
            this.RTME_GPU_decoding = obj.RTME_GPU_decoding;

            this.RTC_RTME_VersionMismatch = obj.RTC_RTME_VersionMismatch;
			this.SessionID = obj.SessionID;
			this.SessionKey = obj.SessionKey;
			this.Supported = obj.Supported;
		}

        /// <summary>
        /// RTC_OS_Version receives the OS service pack string, not a numeric version.
        /// </summary>
        internal void UpdateRTCInfo(Version rtcVersion, RmepClient.RTCInfo rtcInfo)
        {
            this.RTC_Version = rtcVersion.ToString();
            this.RTC_OS_Name = rtcInfo.OSName;
            this.RTC_OS_Version = rtcInfo.OSServicePack;
            this.RTC_OS_Bitness = rtcInfo.OSBitness;
            this.RTC_HostApplication_ProcessId = rtcInfo.AppProcessId;
            this.RTC_HostApplication_Name = rtcInfo.AppName;
            this.RTC_HostApplication_Version = rtcInfo.AppVersion;
            this.RTC_HostApplication_Bitness = rtcInfo.AppBitness;
        }

        /// <summary>
        /// Connected in local mode gives "Unoptimized", and Connected in remote mode gives
        /// "Connected" via ToString. Disconnected gives "Not Connected" whatever remoteMode is, and
        /// any other status shows its enum name.
        /// </summary>
        internal void UpdateStatus(ClientStatus status, bool remoteMode)
        {
            if (status == ClientStatus.Connected && !remoteMode)
                this.RTC_Status = "Unoptimized";
            else if (status == ClientStatus.Disconnected)
                this.RTC_Status = "Not Connected";
            else
                this.RTC_Status = status.ToString();
        }

        /// <summary>
        /// Without the unmask flag, the real name is replaced by "Session User", so the user name
        /// stays out of WMI.
        /// </summary>
        internal void UpdateUserName(string userName, bool bUnmaskUserSpecificWMIData)
        {
            if (bUnmaskUserSpecificWMIData)
                this.RTC_User = userName;
            else
                this.RTC_User = "Session User";
        }

        internal void UpdateRTMEInfo(RmepClient.RTMEInfo rtmeInfo, bool versionMismatch, bool bUnmaskUserSpecificWMIData)
        {
            this.RTME_Version = rtmeInfo.RTMEVersion;
            this.RTME_OS_Name = rtmeInfo.OSName;
            this.RTME_OS_Version = rtmeInfo.OSVersion;
            this.RTME_OS_Bitness = rtmeInfo.OSBitness;

            // Only the computer name is masked, as "Endpoint"; every other RTME field is copied as
            // received.
            if (bUnmaskUserSpecificWMIData)
                this.RTME_ComputerName = rtmeInfo.ComputerName;
            else
                this.RTME_ComputerName = "Endpoint";

            this.RTME_DisplayDevice = rtmeInfo.DisplayDevice;
            this.RTC_RTME_VersionMismatch = versionMismatch;

            this.RTME_MBPS = rtmeInfo.MBPS;
            this.RTME_GPU_vendor = rtmeInfo.GPUVendor;
            this.RTME_GPU_encoding = rtmeInfo.GPUEncoding;
            this.RTME_GPU_decoding = rtmeInfo.GPUDecoding;
        }

        /// <summary>
        /// Groups the OS and host application fields as "Name (Version) N-bit". For example, name
        /// Win, version SP1 and bitness 64 render as "Win (SP1) 64-bit". RTC_ClientID, computer
        /// name and display device are left out.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            builder.AppendFormat(
                "RTC_User: {0}, " +
                "RTC_Status: {1}, " +
                "RTC_Version: {2}, " +
                "RTC_OS: {3}, " +
                "RTC_HostApplication: {4}, " +
                "RTME_Version: {5}, " +
                "RTME_OS: {6}, " +
                "RTC_RTME_VersionMismatch: {7}, " +
                "RTME_MBPS = {8}, " +
                "RTME_GPU_vendor = {9}, " +
                "RTME_GPU_encoding = {10}, " +
                "RTME_GPU_decoding = {11}, " +
                "SessionID = {12}, " +
                "SessionKey= {13}, " +
                "Supported: {14}",
                    this.RTC_User,
                    this.RTC_Status,
                    this.RTC_Version,
                    String.Format("{0} ({1}) {2}-bit", this.RTC_OS_Name, this.RTC_OS_Version, this.RTC_OS_Bitness),
                    String.Format("{0} ({1}) {2}-bit", this.RTC_HostApplication_Name, this.RTC_HostApplication_Version, this.RTC_HostApplication_Bitness),
                    this.RTME_Version,
                    String.Format("{0} ({1}) {2}-bit", this.RTME_OS_Name, this.RTME_OS_Version, this.RTME_OS_Bitness),
                    this.RTC_RTME_VersionMismatch,
                    this.RTME_MBPS,
                    this.RTME_GPU_vendor,
                    this.RTME_GPU_encoding,
                    this.RTME_GPU_decoding,
                    this.SessionID,
                    this.SessionKey,
                    this.Supported);

            return builder.ToString();
        }
	}

}
