/*
 * Request payload for the version handshake, carrying a major and a minor number.
 * ForCurrentVersion fills them from this assembly's own version.
 */
using MediaEngine.JsonRpc;
using MediaEngine.RMEP;
using System;
using Newtonsoft.Json;
using Microsoft.Win32;
using System.Reflection;


namespace MediaEngine.Model
{
    [RmepPayload(request = "Version_Request")]

    public class VersionRequest
    {
        public int major;
        public int minor;

        public VersionRequest(int major, int minor)
        {
            this.major = major;
            this.minor = minor;
        }

        public static VersionRequest ForCurrentVersion()
        {
            Version vers = typeof(MediaEngine.Model.VersionRequest).Assembly.GetName().Version;
            return new VersionRequest(vers.Major, vers.Minor);
        }
    }
}
