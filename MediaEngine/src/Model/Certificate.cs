using System;

namespace MediaEngine.Model
{
    /// <summary>
    /// Certificate details as text; RootCertificate nests the same type, so a chain is followed by
    /// walking RootCertificate until it is null.
    /// </summary>
    public class Certificate
    {
        public String Subject;                                // X.509 subject
        public String Issuer;                                 // X.509 issuer
        public String Serial;                                 // X.509 serial number
        /// <summary>
        /// Validity bounds are strings, not DateTime, so they must be parsed before comparing them.
        /// </summary>
        public String ValidFrom;                              // Certificate is valid starting at this date and time
        public String ValidUntil;                             // Certificate is valid until this date and time
        public String Thumbprint;                             // X.509 thumbprint
        public Certificate RootCertificate;                   // Root certificate
        public String X509;                                   // X.509 encoded certificate
    }
}
