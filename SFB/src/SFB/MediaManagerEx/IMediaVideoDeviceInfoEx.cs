/*
 * Read-only COM view of a video device: its device type, whether it is panoramic, and its source
 * type.
 */
using System;
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [Guid("CED8C141-8B85-459A-B0DD-45025DE10FD1")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface IMediaVideoDeviceInfoEx
    {
        [DispId(0x60020000)]
        MM_EX_VIDEO_DEVICE_TYPE VideoDeviceType { get; }

        /// <summary>
        /// Getter order sets the vtable slots after IUnknown, so reordering these properties makes
        /// calls reach the wrong native getter.
        /// </summary>
        [DispId(0x60020001)]
        bool PanoramicDevice { get; }

        [DispId(0x60020002)]
        MM_EX_VIDEO_SOURCE_TYPE VideoSourceType { get; }
    }
}
