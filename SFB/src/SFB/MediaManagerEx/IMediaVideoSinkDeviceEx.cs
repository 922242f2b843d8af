/*
 * Declares the COM interface of a video sink device, extending IMediaDeviceEx with property
 * access, HID commands, render context and a preferred video size. Methods map to vtable slots in
 * declaration order, so they must not be reordered. None uses PreserveSig, so a failing HRESULT
 * surfaces as a COMException rather than a return value.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [Guid("79984248-664B-46A2-8A39-E3361B1AF19F")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface IMediaVideoSinkDeviceEx : IMediaDeviceEx
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void QueryProperty([In] MM_EX_DEVICE_PROPERTY enPropertyId, [MarshalAs(UnmanagedType.Struct)] out object pvPropertyValue);
        
        /// <summary>
        /// Property values travel as VARIANTs, and the operation context may be left out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetProperty([In] MM_EX_DEVICE_PROPERTY enPropertyId, [In, MarshalAs(UnmanagedType.Struct)] object vPropertyValue, [In, Optional, MarshalAs(UnmanagedType.Interface)] IMediaOperationContextEx pOperationContext);
        
        /// <summary>
        /// Buffer is a single byte passed by reference, so a caller with a byte array passes its
        /// first element and the array length as BufferSize.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetHIDCommand([In] bool FeatureOrUsage, [In] uint BufferSize, [In] ref byte Buffer, [In] ulong TimeStamp);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetHidDevice([MarshalAs(UnmanagedType.Interface)] out IMediaHidDeviceEx ppMediaHidDevice);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetRenderContext([In, MarshalAs(UnmanagedType.Struct)] object RenderContext);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetRenderContext([MarshalAs(UnmanagedType.Struct)] out object pRenderContext);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetVideoPreference([In] uint Width, [In] uint Height);
    }
}
