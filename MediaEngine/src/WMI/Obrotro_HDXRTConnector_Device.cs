/*
 * Publishes one device as a WMI instance class. The constructor that takes a Device copies the
 * device's type as text, its ID and name, its default-device flags and its driver, composite and
 * UVC details. Every constructor copies the session ID, key and Supported flag from
 * WMISessionIDKey.Instance. CopyFrom overwrites all published fields from another instance, and
 * ToString gives a short log line.
 */
using System;
using System.Text;
using System.Management;
using System.Management.Instrumentation;
using MediaEngine.Model;

namespace MediaEngine.WMI
{
    // Instrumentation for monitoring HDX RealTime connector device.
    
    [InstrumentationClass(InstrumentationType.Instance)]
    public class Obrotro_HDXRTConnector_Device 
    {

        /// <summary>
        /// Neither constructor sets this; only CopyFrom assigns it, taking the value from the
        /// source instance.
        /// </summary>
        public string RTC_ClientID;

        public string Device_Type;

        public string Device_UniqueId;

        public string Device_Name;

        public Boolean Device_IsDefaultDevice;

        public Boolean Device_IsDefaultCommunicationsDevice;

        public string Device_DriverVersion;
        
        public string Device_CompositeIdentifier;
       
        public string Device_CompositeDeviceName;
        
        public string Device_UVCVersion;

        public int SessionID;
        public string SessionKey;
        public bool Supported;

        #region public method
        internal Obrotro_HDXRTConnector_Device()
        {
            SessionID = WMISessionIDKey.Instance.SessionID;
            SessionKey = WMISessionIDKey.Instance.SessionKey;
            Supported = WMISessionIDKey.Instance.Supported;   
        }

        /// <summary>
        /// The device type is stored as its ToString text. Every other device value is copied as it
        /// stands.
        /// </summary>
        internal Obrotro_HDXRTConnector_Device(Device device)
        {
            Device_Type = device.Type.ToString();
            Device_UniqueId = device.UniqueId;
            Device_Name = device.Name;
            Device_IsDefaultDevice = device.IsDefaultDevice;
            Device_IsDefaultCommunicationsDevice = device.IsDefaultCommunicationsDevice;
            Device_DriverVersion = device.DriverVersion;
            Device_CompositeIdentifier = device.CompositeIdentifier;
            Device_CompositeDeviceName = device.CompositeDeviceName;
            Device_UVCVersion = device.UVCVersion;
            SessionID = WMISessionIDKey.Instance.SessionID;
            SessionKey = WMISessionIDKey.Instance.SessionKey;
            Supported = WMISessionIDKey.Instance.Supported;   
        }

        /// <summary>
        /// A null source leaves this instance unchanged. Otherwise every published field, including
        /// the session values, is overwritten from the source.
        /// </summary>
        internal void CopyFrom(Obrotro_HDXRTConnector_Device obj)
        {
            if (obj == null)
            {
                return;
            }

            RTC_ClientID = obj.RTC_ClientID ;
            // Device_Type is already a string, so it is copied as is.
            Device_Type = obj.Device_Type;
            Device_UniqueId = obj.Device_UniqueId;
            Device_Name = obj.Device_Name;
            Device_IsDefaultDevice = obj.Device_IsDefaultDevice;
            Device_IsDefaultCommunicationsDevice = obj.Device_IsDefaultCommunicationsDevice;
            Device_DriverVersion = obj.Device_DriverVersion;
            Device_CompositeIdentifier = obj.Device_CompositeIdentifier;
            Device_CompositeDeviceName = obj.Device_CompositeDeviceName;
            Device_UVCVersion = obj.Device_UVCVersion;
            SessionID = obj.SessionID;
            SessionKey = obj.SessionKey;
            Supported = obj.Supported;
        }

        /// <summary>
        /// Only the type, unique ID and session values go into the log line; the name, driver and
        /// composite details are left out.
        /// </summary>
        public override string ToString()
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.AppendFormat("Type: {0}, UniqueId: {1}, SessionID: {2}, SessionKey: {3}, Supported: {4}", Device_Type, Device_UniqueId, SessionID, SessionKey, Supported);
            return strBuilder.ToString();
        }
        #endregion public methods
    }
}
