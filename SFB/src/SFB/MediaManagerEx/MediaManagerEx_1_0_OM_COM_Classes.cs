/*
 * Declares the managed side of a COM event source for call notifications. It has three parts: a
 * dispatch-only interface whose members the native side calls by dispatch ID, an event interface
 * that exposes the same notifications as .NET events, and one delegate type per notification. A
 * subscriber adds a handler of the matching delegate to an event on _IMediaCallEventsEx_Event, and
 * each callback then receives the caller's arguments, converted as the marshalling attributes
 * state. The shared GUID in the TypeIdentifier attributes makes these types equivalent to
 * declarations with the same identifier in other assemblies.
 */
namespace SFB.MediaManagerEx
{
    using Microsoft.Win32;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// The interface is IDispatch-only, so calls reach members through their dispatch IDs rather
    /// than vtable slots. Member order can change, but each DispId must keep the value the native
    /// source invokes.
    /// </summary>
    [ComImport, Guid("B1FB039E-2215-41D4-B8FC-BE483218551A"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeIdentifier]
    public interface _IMediaCallEventsEx
    {
        /// <summary>
        /// The In attributes mean the timestamp (unsigned 64-bit) and the speaker collection
        /// interface pointer are passed to the handler only. Nothing is marshalled back to the
        /// caller.
        /// </summary>
        [DispId(300)]
        void DominantSpeakerChanged([In, MarshalAs(UnmanagedType.Interface)] IMediaCallEx pEventSource, [In] ulong ullTimestamp, [In, MarshalAs(UnmanagedType.Interface)] IMediaCollectionEx pSpeakerCollection);
        
        [DispId(301)]
        void InvalidTurnCredential([In, MarshalAs(UnmanagedType.Interface)] IMediaCallEx pEventSource);
        
        /// <summary>
        /// bstrRealm arrives as a COM BSTR and is converted to a managed string before the handler
        /// sees it.
        /// </summary>
        [DispId(302)]
        void InvalidProxyCredential([In, MarshalAs(UnmanagedType.Interface)] IMediaCallEx pEventSource, [In, MarshalAs(UnmanagedType.BStr)] string bstrRealm);
        
        [DispId(303)]
        void TurnServerConnectivityFailed([In, MarshalAs(UnmanagedType.Interface)] IMediaCallEx pEventSource);
        
        [DispId(304)]
        void VideoCapabilityChanged([In, MarshalAs(UnmanagedType.Interface)] IMediaCallEx pEventSource, [In] uint ulMaxVideoDecodingSessionCountSupportedByCpu, [In] uint ulMaxVideoDecodingSessionCountSupportedByBandwidth);

        /// <summary>
        /// vPropertyValue is a VARIANT, so its runtime type depends on the variant type the caller
        /// set. hrVal is marshalled as an HRESULT-style code, so a negative value has the failure
        /// bit set.
        /// </summary>
        [DispId(305)]
        void OnSetProperty([In, MarshalAs(UnmanagedType.Interface)] IMediaCallEx pEventSource, [In] SFB.MediaManagerEx.MM_EX_CALL_PROPERTY enPropertyId, [In, MarshalAs(UnmanagedType.Struct)] object vPropertyValue, [In, MarshalAs(UnmanagedType.Error)] int hrVal, [In, MarshalAs(UnmanagedType.Interface)] IMediaOperationContextEx pOriginalOperationContext);
    }

    /// <summary>
    /// ComEventInterface names _IMediaCallEventsEx as the source interface, so handlers added to
    /// these events receive the calls made on that dispinterface.
    /// </summary>
    [ComEventInterface(typeof(_IMediaCallEventsEx), typeof(_IMediaCallEventsEx)), TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaCallEventsEx_Event")]
    public interface _IMediaCallEventsEx_Event
    {
        event _IMediaCallEventsEx_DominantSpeakerChangedEventHandler DominantSpeakerChanged;
        event _IMediaCallEventsEx_InvalidTurnCredentialEventHandler InvalidTurnCredential;
        event _IMediaCallEventsEx_InvalidProxyCredentialEventHandler InvalidProxyCredential;
        event _IMediaCallEventsEx_TurnServerConnectivityFailedEventHandler TurnServerConnectivityFailed;
        event _IMediaCallEventsEx_VideoCapabilityChangedEventHandler VideoCapabilityChanged;

        event _IMediaCallEventsEx_OnSetPropertyEventHandler OnSetProperty;
    }

    /// <summary>
    /// Each delegate repeats the parameter list and marshalling attributes of the dispinterface
    /// method with the same name. The two must stay in step for arguments to reach handlers
    /// unchanged.
    /// </summary>
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaCallEventsEx_DominantSpeakerChangedEventHandler")]
    public delegate void _IMediaCallEventsEx_DominantSpeakerChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaCallEx pEventSource, [In] ulong ullTimestamp, [In, MarshalAs(UnmanagedType.Interface)] IMediaCollectionEx pSpeakerCollection);

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaCallEventsEx_InvalidProxyCredentialEventHandler")]
    public delegate void _IMediaCallEventsEx_InvalidProxyCredentialEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaCallEx pEventSource, [In, MarshalAs(UnmanagedType.BStr)] string bstrRealm);

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaCallEventsEx_InvalidTurnCredentialEventHandler")]
    public delegate void _IMediaCallEventsEx_InvalidTurnCredentialEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaCallEx pEventSource);

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaCallEventsEx_OnSetPropertyEventHandler")]
    public delegate void _IMediaCallEventsEx_OnSetPropertyEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaCallEx pEventSource, [In] SFB.MediaManagerEx.MM_EX_CALL_PROPERTY enPropertyId, [In, MarshalAs(UnmanagedType.Struct)] object vPropertyValue, [In, MarshalAs(UnmanagedType.Error)] int hrVal, [In, MarshalAs(UnmanagedType.Interface)] IMediaOperationContextEx pOriginalOperationContext);

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaCallEventsEx_TurnServerConnectivityFailedEventHandler")]
    public delegate void _IMediaCallEventsEx_TurnServerConnectivityFailedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaCallEx pEventSource);

    /// <summary>
    /// Both counts are unsigned 32-bit values, so a handler storing them in an int can see large
    /// values turn negative.
    /// </summary>
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaCallEventsEx_VideoCapabilityChangedEventHandler")]
    public delegate void _IMediaCallEventsEx_VideoCapabilityChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IMediaCallEx pEventSource, [In] uint ulMaxVideoDecodingSessionCountSupportedByCpu, [In] uint ulMaxVideoDecodingSessionCountSupportedByBandwidth);
}
