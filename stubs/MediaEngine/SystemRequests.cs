// Part of the Media Engine stand-in (see Program.cs): the terminal's own requests and licensing.
using System;
using Newtonsoft.Json.Linq;

namespace MediaEngineStandIn
{
    static class SystemRequests
    {
        /// <summary>
        /// Agrees on the version given on the command line, or on the client's own; the devices
        /// follow the reply.
        /// </summary>
        [Request("Version_Request")]
        static object Version(Session session, JObject request)
        {
            session.Version = Program.EngineVersion ?? new Version((int)request["major"], (int)request["minor"]);
            session.AfterReply(session.SendDevices);
            return new JObject
            {
                ["MediaEngineVersion"] = session.Version + ".0",
                ["major"] = session.Version.Major,
                ["minor"] = session.Version.Minor
            };
        }

        [Request("ILicensing_ActivateLicense")]
        static object ActivateLicense(Session session, JObject request)
        {
            throw new FaultException("No licence can be activated on this engine");
        }

        [Request("ILicensing_UnlockLicense")]
        static object UnlockLicense(Session session, JObject request)
        {
            throw new FaultException("No licence can be unlocked on this engine");
        }

        [Request("ILicensing_ComputerID")]
        static object ComputerID(Session session, JObject request)
        {
            throw new FaultException("No computer ID is given out for licensing by this engine");
        }

        [Request("ILicensing_StartTrialPeriod")]
        static object StartTrialPeriod(Session session, JObject request)
        {
            throw new FaultException("No trial period can be started on this engine");
        }
    }
}
