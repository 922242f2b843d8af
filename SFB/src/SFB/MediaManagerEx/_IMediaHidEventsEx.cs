/*
 * Describes the dispatch-only COM callback raised by a HID device. It has a single OnEvent method,
 * reached through IDispatch by DispId 700, which carries the event type and a read-only property
 * collection.
 */
namespace SFB.MediaManagerEx
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("E469F14B-FA2B-49FB-8E5E-C5E69B39C17B"), TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IMediaHidEventsEx
    {
        [DispId(700)]
        void OnEvent([In, MarshalAs(UnmanagedType.Interface)] IMediaHidDeviceEx pSource, [In] MM_EX_HID_EVENT enEventType, [In, MarshalAs(UnmanagedType.Interface)] IMediaReadOnlyPropertyCollectionEx pEventData);
    }
}
