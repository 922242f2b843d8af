/*
 * Describes the dispatch-only COM callback for sound playback. It has a single OnPlaybackCompleted
 * method, reached through IDispatch by DispId 200 and given the finished playback object.
 */
namespace SFB.MediaManagerEx
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("C3986A28-C0B0-4F5F-9FBB-5789BE2B7D36"), TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IMediaSoundPlaybackEventsEx
    {
        [DispId(200)]
        void OnPlaybackCompleted([In, MarshalAs(UnmanagedType.Interface)] IMediaSoundPlaybackEx pMediaSoundPlayback);
    }
}
