/*
 * Describes the dispatch-only COM callbacks a media platform raises for bandwidth changes, device
 * plug-and-play events, device property changes, pairing state changes and network location
 * changes. Each method is reached through IDispatch::Invoke by the number in its DispId, so those
 * numbers decide dispatch.
 */
namespace SFB.MediaManagerEx
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("2194C49B-B0C1-4961-B265-8FE2ECA802AC"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeIdentifier]
    public interface _IMediaPlatformEventsEx
    {
        /// <summary>
        /// ulId is unsigned, while lBandwidth and lWindowSize are signed 32-bit ints, so comparing
        /// or combining them requires an explicit conversion.
        /// </summary>
        [DispId(100)]
        void BandwidthChange([In, MarshalAs(UnmanagedType.Interface)] IMediaPlatformEx pEventSource, [In] uint ulId, [In] int lBandwidth, [In] int lWindowSize);
        [DispId(102)]
        void DevicePnpEvent([In, MarshalAs(UnmanagedType.Interface)] IMediaPlatformEx pEventSource, [In] bool vbDeviceAdded, [In, MarshalAs(UnmanagedType.Interface)] IMediaDeviceEx pMediaDevice);
        /// <summary>
        /// vOldValue and vNewValue are VARIANTs unmarshalled to object. Their runtime types are not
        /// fixed by this signature, so check each one before casting.
        /// </summary>
        [DispId(103)]
        void DevicePropertyChanged([In, MarshalAs(UnmanagedType.Interface)] IMediaPlatformEx pEventSource, [In, MarshalAs(UnmanagedType.Interface)] IMediaDeviceEx pMediaDevice, [In] MM_EX_DEVICE_PROPERTY_CHANGE enProperty, [In, MarshalAs(UnmanagedType.Struct)] object vOldValue, [In, MarshalAs(UnmanagedType.Struct)] object vNewValue);
        [DispId(104)]
        void PairingStateChanged([In, MarshalAs(UnmanagedType.Interface)] IMediaPlatformEx pEventSource, [In] MM_EX_VDI_PAIRING_STATE enOldState, [In] MM_EX_VDI_PAIRING_STATE enNewState);
        [DispId(105)]
        void NetworkLocationChanged([In, MarshalAs(UnmanagedType.Interface)] IMediaPlatformEx pEventSource, [In, MarshalAs(UnmanagedType.Interface)] IMediaCollectionEx pLocationInfoCollection);
    }
}
