/*
 * Declares the COM interfaces of a media manager extension as embedded interop types:
 * TypeIdentifier with each Guid makes them type-equivalent to the same interfaces declared
 * elsewhere, and every call goes through the runtime's COM wrapper. A call creates media flows;
 * channels take devices at attach points and read or write properties by enum id, with values
 * passed as VARIANTs boxed in object. Settings, media parameters and ICE servers expose their
 * lists through the one-based IMediaCollectionEx. Apart from IMediaCollectionEx, which is dual,
 * each interface is IUnknown based, so declaration order fixes each member's vtable slot and
 * reordering breaks every call past the change.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    /// <summary>
    /// Dual layout like the property collections that derive from it: Count, then the default
    /// member. Items are COM objects or VARIANTs, so they come back as dynamic and bind to the
    /// caller's typed parameters at run time.
    /// </summary>
    [ComImport]
    [Guid("D8B61124-DDBD-4523-A573-99393894F5D3")]
    [TypeIdentifier]
    public interface IMediaCollectionEx
    {
        /// <summary>
        /// With no InterfaceType attribute the interface is dual, so Count and the indexer follow
        /// IDispatch's methods in the vtable and can also be reached by DispId.
        /// </summary>
        [DispId(1610743808)]
        int Count
        {
            // InternalCall marks the body as supplied by the runtime, which forwards the call to
            // the native object through its COM wrapper; every member in this file is declared
            // this way.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            get;
        }

        /// <summary>
        /// One-based, as COM collections are: index 1 is the first item.
        /// </summary>
        [DispId(0)]
        dynamic this[[In] int Index]
        {
            // With Count 3 the items are at indices 1, 2 and 3; a loop from 0 to Count - 1 misses
            // the last item and asks for index 0.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
        }
    }

    /// <summary>
    /// Slot order as re-declared by IMediaVideoSinkDeviceEx, which derives from this interface.
    /// </summary>
    [ComImport]
    [Guid("A9E08B70-3C6E-4823-A54B-B1C3FC375A4F")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaDeviceEx
    {
        /// <summary>
        /// The value comes back as a VARIANT converted to object; its runtime type depends on
        /// enPropertyId, so callers cast to the type that id carries.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void QueryProperty([In] MM_EX_DEVICE_PROPERTY enPropertyId, [MarshalAs(UnmanagedType.Struct)] out object pvPropertyValue);

        /// <summary>
        /// pOperationContext is marked Optional, so a C# caller can leave it out and a null
        /// interface pointer is sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetProperty([In] MM_EX_DEVICE_PROPERTY enPropertyId, [In, MarshalAs(UnmanagedType.Struct)] object vPropertyValue, [In, Optional, MarshalAs(UnmanagedType.Interface)] IMediaOperationContextEx pOperationContext);

        /// <summary>
        /// Buffer is declared as ref byte so a caller can pass ref array[0] and the native side
        /// receives the address of the first byte; BufferSize must not exceed the bytes the array
        /// holds from there.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetHIDCommand([In] bool FeatureOrUsage, [In] uint BufferSize, [In] ref byte Buffer, [In] ulong TimeStamp);

        /// <summary>
        /// The HID device is returned through an out interface pointer rather than a return value,
        /// which keeps the HRESULT as the COM return.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetHidDevice([MarshalAs(UnmanagedType.Interface)] out IMediaHidDeviceEx ppMediaHidDevice);
    }

    /// <summary>
    /// Passed through to the completion events only; no member is called.
    /// </summary>
    [ComImport]
    [Guid("BACBCE93-5E88-4F5B-B271-A8B73582BFA8")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaOperationContextEx
    {
    }

    /// <summary>
    /// Declares no members, so managed code can only pass a sink along, here as the argument of
    /// IMediaChannelEx.SetFileSink.
    /// </summary>
    [ComImport]
    [Guid("1251D2A1-BF9A-4E8F-83EB-1C5919C94181")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaFileSinkEx
    {
    }

    /// <summary>
    /// Memberless like IMediaFileSinkEx; in these declarations it is only taken as the pBypassInfo
    /// argument of IMediaCallEx.CreateMediaFlow.
    /// </summary>
    [ComImport]
    [Guid("B38EFF39-A1F2-4847-96D5-4137F971AC63")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaByPassInfoEx
    {
    }

    /// <summary>
    /// Declares no members; a reference can only be passed along or cast to another interface
    /// through QueryInterface.
    /// </summary>
    [ComImport]
    [Guid("76BE6262-EC7D-4741-B356-D21583846DA4")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaDeviceTunerEx
    {
    }

    [ComImport]
    [Guid("AF81B6B0-BE7A-48C4-A698-3F081C35A17C")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaDeviceInfoEx
    {
        /// <summary>
        /// The interface is IUnknown based, so calls go through the vtable and the DispIds play no
        /// part in dispatch; the getters fill slots in declaration order.
        /// </summary>
        [DispId(1610678272)]
        string Description { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// DeviceId is 64 bits wide; storing it in an int or uint drops the high half.
        /// </summary>
        [DispId(1610678273)]
        ulong DeviceId { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678274)]
        string DisplayName { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(1610678275)]
        MM_EX_MEDIA_DIRECTION MediaDirection { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678276)]
        MM_EX_MEDIA_TYPE MediaType { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678277)]
        string MonikerDescription { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(1610678278)]
        bool PlayerDevice { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678279)]
        uint ProductId { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678280)]
        uint VendorId { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    [ComImport]
    [Guid("E6752F58-A761-4EAF-A817-349CDEE72490")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaAudioDeviceInfoEx
    {
        [DispId(1610678272)]
        MM_EX_AUDIO_DEVICE_TYPE AudioDeviceType { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678273)]
        bool AudioRoutingCapable { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    [ComImport]
    [Guid("D894FE8E-B024-4C82-A4BE-F7F79C4CC8F2")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaChannelInfoEx
    {
        [DispId(1610678272)]
        bool Disabled { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678273)]
        MM_EX_MEDIA_CONFIG DtmfConfig { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678274)]
        uint Index { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678275)]
        MM_EX_MEDIA_CONFIG MediaConfig { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678276)]
        MM_EX_EXTENDED_MEDIA_TYPE MediaType { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678277)]
        MM_EX_CHANNEL_STATE State { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678278)]
        bool VideoSubscriptionSupported { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    /// <summary>
    /// A channel of one media type in a flow; its info is the channel's INFO property.
    /// </summary>
    [ComImport]
    [Guid("521EC880-5E1B-49C4-AD8B-4E2738212FE0")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaChannelEx
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AttachDevice([In] MM_EX_ATTACH_POINT AttachPoint, [In, MarshalAs(UnmanagedType.Interface)] IMediaDeviceEx pMediaDevice);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDiagnosticData([MarshalAs(UnmanagedType.Interface)] out IMediaDiagnosticDataEx ppDiagnosticData);

        /// <summary>
        /// The data points arrive as a VARIANT boxed in object; this declaration fixes no shape for
        /// them, so callers check the runtime type before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMetricsDataPoints([MarshalAs(UnmanagedType.Struct)] out object MetricsDataPoints);

        /// <summary>
        /// The BSTR is converted to a managed string and freed by the marshaler, so the caller owns
        /// nothing native afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetQoeXmlMediaLine([MarshalAs(UnmanagedType.BStr)] out string pbstrQoeXmlMediaLine);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void QueryDevice([In] MM_EX_ATTACH_POINT AttachPoint, [MarshalAs(UnmanagedType.Interface)] out IMediaDeviceEx ppMediaDevice);

        /// <summary>
        /// Unlike the device and call versions, channel properties take a direction, so one id can
        /// be read separately for each direction.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void QueryProperty([In] MM_EX_CHANNEL_PROPERTY enPropertyId, [In] MM_EX_MEDIA_DIRECTION enDirection, [MarshalAs(UnmanagedType.Struct)] out object pvPropertyValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SendDtmfTone([In] MM_EX_DTMF_TONE DtmfTone);

        /// <summary>
        /// mediaDirections is a bit mask of MM_EX_MEDIA_DIRECTION values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFileSink([In] uint mediaDirections, [In, MarshalAs(UnmanagedType.Interface)] IMediaFileSinkEx MediaFileSink);

        /// <summary>
        /// Same id and direction pairing as QueryProperty; a value set for one direction leaves the
        /// other direction's value to a separate call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetProperty([In] MM_EX_CHANNEL_PROPERTY enPropertyId, [In] MM_EX_MEDIA_DIRECTION enDirection, [In, MarshalAs(UnmanagedType.Struct)] object vPropertyValue, [In, Optional, MarshalAs(UnmanagedType.Interface)] IMediaOperationContextEx pOperationContext);
    }

    [ComImport]
    [Guid("4E8BF9BC-CF99-4143-ADFF-984B384D0EE5")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaCallEx
    {
        /// <summary>
        /// The new flow is returned through ppMediaFlow; both strings go out as BSTRs that the
        /// marshaler allocates and frees around the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateMediaFlow([In, MarshalAs(UnmanagedType.BStr)] string bstrCallId, [In, MarshalAs(UnmanagedType.BStr)] string bstrRemoteUri, [In] MM_EX_SECURITY_LEVEL enSecurityLevel, [In, MarshalAs(UnmanagedType.Interface)] IMediaByPassInfoEx pBypassInfo, [MarshalAs(UnmanagedType.Interface)] out IMediaFlowEx ppMediaFlow);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetQoeXmlEndpointLine([MarshalAs(UnmanagedType.BStr)] out string pbstrQoeXmlEndpointLine);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void NewParticipantJoined();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void QueryProperty([In] MM_EX_CALL_PROPERTY enPropertyId, [MarshalAs(UnmanagedType.Struct)] out object pvPropertyValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetProperty([In] MM_EX_CALL_PROPERTY enPropertyId, [In, MarshalAs(UnmanagedType.Struct)] object vPropertyValue, [In, Optional, MarshalAs(UnmanagedType.Interface)] IMediaOperationContextEx pOperationContext);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Terminate();
    }

    /// <summary>
    /// Read/write properties take two slots each, getter then setter.
    /// </summary>
    [ComImport]
    [Guid("93C8058A-A328-48C5-BEED-C0C9CC4675D4")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaSoundPlaybackEx
    {
        [DispId(1610678272)]
        MM_EX_FEEDBACK_SOUND FeedbackSound { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678273)]
        string Filename { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(1610678274)]
        bool IsLoop { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

        /// <summary>
        /// Pause and Play carry no DispId, but they fill the slots after IsLoop's getter and
        /// setter, ...274 and ...275, which is why PlaybackRate starts at 1610678278.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Pause();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Play();

        [DispId(1610678278)]
        int PlaybackRate { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

        /// <summary>
        /// Position is read and written as an unsigned value, so a negative offset cannot be
        /// expressed through it.
        /// </summary>
        [DispId(1610678280)]
        uint Position { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Shutdown();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Stop();
    }

    /// <summary>
    /// The host's media settings for a call; the collections hold IMediaPortRangeEx and
    /// IMediaBandwidthLimitEx items.
    /// </summary>
    [ComImport]
    [Guid("0A7BDE08-FD4C-4A73-8C11-19993F9CD1B4")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaSettingsEx
    {
        [DispId(1610678272)]
        MM_EX_SECURITY_MODE SecurityMode { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678273)]
        MM_EX_BANDWIDTH_MANAGEMENT_POLICY BandwidthMgmtPolicy { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// Items bind through dynamic, so a loop such as for i = 1 to PortRanges.Count assigning
        /// PortRanges[i] to an IMediaPortRangeEx variable fails only at run time if an item is of
        /// another type.
        /// </summary>
        [DispId(1610678274)]
        IMediaCollectionEx PortRanges { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(1610678275)]
        IMediaCollectionEx ReceiveBandwidthLimits { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(1610678276)]
        IMediaCollectionEx SendBandwidthLimits { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport]
    [Guid("B6E7CC95-BCB6-4A35-9061-76CF41044F44")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaPortRangeEx
    {
        /// <summary>
        /// MinPort and MaxPort are ushort, so each holds 0 to 65535, the full range of a port
        /// number.
        /// </summary>
        [DispId(1610678272)]
        ushort MinPort { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678273)]
        ushort MaxPort { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678274)]
        MM_EX_EXTENDED_MEDIA_TYPE MediaType { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    [ComImport]
    [Guid("51019479-BCA6-4D66-A5E6-9ABA81144822")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaBandwidthLimitEx
    {
        [DispId(1610678272)]
        uint Limit { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678273)]
        MM_EX_EXTENDED_MEDIA_TYPE MediaType { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    /// <summary>
    /// One media line's parameters; OptionalProperties has a setter slot after its getter.
    /// </summary>
    [ComImport]
    [Guid("705CFA30-285D-4EC9-86A9-E3CCA1F3C8FF")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaParameterEx
    {
        [DispId(1610678272)]
        MM_EX_MEDIA_CONFIG Config { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678273)]
        bool Disabled { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678274)]
        uint Index { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678275)]
        MM_EX_EXTENDED_MEDIA_TYPE Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678276)]
        IMediaPropertyCollectionEx OptionalProperties { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }

        /// <summary>
        /// Attributes takes DispId 1610678278 because 1610678277 belongs to the setter of
        /// OptionalProperties.
        /// </summary>
        [DispId(1610678278)]
        IMediaCollectionEx Attributes { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// A TURN or HTTP proxy server for ICE; Addresses holds its address strings.
    /// </summary>
    [ComImport]
    [Guid("C9FE973D-2291-4360-9FF0-14762CAFF3B2")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaIceServerEx
    {
        [DispId(1610678272)]
        MM_EX_ICE_SERVER_TYPE Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678273)]
        uint Port { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1610678274)]
        IMediaCollectionEx Addresses { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(1610678275)]
        string Fqdn { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(1610678276)]
        string Realm { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(1610678277)]
        string UserName { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(1610678278)]
        string Password { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(1610678279)]
        string Domain { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(1610678280)]
        MM_EX_ICE_SERVER_LOCATION Location { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    /// <summary>
    /// The host's options dialog hands a device to tune and its own window handle, which arrives
    /// as a VARIANT integer of the host's pointer width.
    /// </summary>
    [ComImport]
    [Guid("F3DBEA13-4F5C-4A9C-A985-FEFAFF23A54C")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaDeviceOptionsTunerEx
    {
        /// <summary>
        /// The handle arrives boxed as int or long depending on the host, so converting it with new
        /// IntPtr(Convert.ToInt64(value)) works for both widths.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void StartDeviceTuning([In, MarshalAs(UnmanagedType.Interface)] IMediaDeviceEx sourceDevice, [In, MarshalAs(UnmanagedType.Struct)] object parentOptionsDialogHWND);
    }

    [ComImport]
    [Guid("F81F58EC-6609-4243-A5AB-D40888810325")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaDeviceCapabilityEx
    {
        /// <summary>
        /// Config shares MM_EX_MEDIA_CONFIG with IMediaParameterEx.Config and
        /// IMediaChannelInfoEx.MediaConfig.
        /// </summary>
        [DispId(1610678272)]
        MM_EX_MEDIA_CONFIG Config { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// Type is MM_EX_MEDIA_TYPE, as in IMediaDeviceInfoEx, not the MM_EX_EXTENDED_MEDIA_TYPE
        /// used by channels, parameters, port ranges and bandwidth limits.
        /// </summary>
        [DispId(1610678273)]
        MM_EX_MEDIA_TYPE Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}
