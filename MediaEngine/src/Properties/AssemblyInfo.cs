using System.Management.Instrumentation;

// The WMI namespace of every instrumented class in this assembly; WmiServer reads it back for the
// namespace security, and stubs/Wmi files the instances under it.
[assembly: Instrumented("root\\Obrotro_HDXRTConnector")]
