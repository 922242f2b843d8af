using System.Management.Instrumentation;

// The WMI namespace of every instrumented class in this assembly; WmiServer reads it back for the
// namespace security.
[assembly: Instrumented("root\\Obrotro_HDXRTConnector")]
