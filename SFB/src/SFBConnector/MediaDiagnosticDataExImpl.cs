/*
 * Diagnostic data whose only working value is the connectivity-check flag, written through
 * SetConnectivityCheckFailed and read through ConnectivityCheckFailed. Every other property throws
 * NotImplementedException when read.
 */
using MediaEngine.Logging;
using System;
using SFB.MediaManagerEx;


namespace SFBConnector
{
    class MediaDiagnosticDataExImpl : SFB.MediaManagerEx.IMediaDiagnosticDataEx
    {
        /// <summary>
        /// Stays false until SetConnectivityCheckFailed is called.
        /// </summary>
        bool IceProbeFailed;

        public void SetConnectivityCheckFailed(bool flag)
        {
            IceProbeFailed = flag;
        }
        public bool ConnectivityCheckFailed { get { return IceProbeFailed; } }

        public string ConnectivityDiagnosticMessage => throw new NotImplementedException();

        public MM_EX_BANDWIDTH_CHECK_RESULT LocalBwCheckResult => throw new NotImplementedException();

        public uint MediaAllocationFailures => throw new NotImplementedException();

        public uint MediaAllocations => throw new NotImplementedException();

        public string MediaDiagnosticMessage => throw new NotImplementedException();

        public MM_EX_BANDWIDTH_CHECK_RESULT RemoteBwCheckResult => throw new NotImplementedException();
    }
}
