/*
 * Declares COM interfaces through which managed code reaches a native media component: diagnostic
 * counters and messages, a media flow's parameter and offer/answer exchange, a HID device's LEDs,
 * LCD and buttons, and a platform object that creates calls, devices, sinks and tuners. All four
 * are IUnknown-based ComImport interfaces. Each call goes through the native vtable slot matching
 * the member's declaration position, so members cannot be reordered, inserted or removed without
 * misrouting calls. Data moves between calls as interface pointers, chiefly IMediaCollectionEx,
 * returned through out parameters and passed back in later. Every member except Shutdown has a
 * failing HRESULT raised as a managed exception.
 */
namespace SFB.MediaManagerEx {
    /// <summary>
    /// Read-only diagnostic view. ComImport with TypeIdentifier makes this a type-equivalent
    /// declaration, so the runtime matches it to other declarations by the Guid below. Changing the
    /// Guid makes QueryInterface ask for a different interface.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("3905F4ED-99C7-4AEF-B630-CC64B2376AE2")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.TypeIdentifier]
    public interface IMediaDiagnosticDataEx {
        
        /// <summary>
        /// The DispIds rise by one per member in declaration order, 1610678272 through 1610678278
        /// here. Calls still dispatch by vtable slot because the interface is IUnknown-only, so
        /// these ids do not select the member.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610678272)]
        uint MediaAllocations {[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;}
        
        [System.Runtime.InteropServices.DispId(1610678273)]
        uint MediaAllocationFailures {[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;}
        
        [System.Runtime.InteropServices.DispId(1610678274)]
        bool ConnectivityCheckFailed {[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;}
        
        /// <summary>
        /// Local and remote results share one enum type. They are separate getters in adjacent
        /// slots, so swapping their order would swap the values callers read.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610678275)]
        MM_EX_BANDWIDTH_CHECK_RESULT LocalBwCheckResult {[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;}
        
        [System.Runtime.InteropServices.DispId(1610678276)]
        MM_EX_BANDWIDTH_CHECK_RESULT RemoteBwCheckResult {[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;}
        
        /// <summary>
        /// The native side hands back a BSTR, which the marshaler converts to a managed string and
        /// frees. A null BSTR arrives as null rather than as an empty string.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610678277)]
        string ConnectivityDiagnosticMessage {[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get;}
        
        [System.Runtime.InteropServices.DispId(1610678278)]
        string MediaDiagnosticMessage {[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get;}
    }

    /// <summary>
    /// Per-flow control surface. Its methods pass media parameters and session data as collection
    /// and session-data interface pointers, not as managed objects.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("49C03B43-F825-4ED1-AF2A-4F45ED770179")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.TypeIdentifier]
    public interface IMediaFlowEx {
        
        /// <summary>
        /// With no PreserveSig, a failing HRESULT from the native Terminate surfaces as an
        /// exception rather than being silently dropped.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Terminate();
        
        /// <summary>
        /// Takes a parameter collection and reports through pbNegotiationRequired whether a
        /// follow-up exchange is needed. If the call throws, the out value must not be relied on.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetMediaParameters([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IMediaCollectionEx pMediaParams, out bool pbNegotiationRequired);
        
        /// <summary>
        /// The requested MM_EX_MEDIA_PARAMETER_TYPE selects which collection is returned. The
        /// caller receives a new runtime callable wrapper over the native collection.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMediaParameters([System.Runtime.InteropServices.In] MM_EX_MEDIA_PARAMETER_TYPE MediaParameterType, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IMediaCollectionEx ppMediaParams);
        
        /// <summary>
        /// Consumes the parameter collection and the offer collection, both as interface pointers.
        /// It produces an answer as IMediaSessionDataEx plus an MM_EX_MEDIA_PARAMETER_CHANGE value
        /// reporting what changed, so the result type differs from the offer's collection type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetAnswer([System.Runtime.InteropServices.In] bool bProvisional, [System.Runtime.InteropServices.In] bool b100RelSupported, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IMediaCollectionEx pMediaParams, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IMediaCollectionEx pMediaOfferSessionData, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IMediaSessionDataEx ppAnswerSessionData, out MM_EX_MEDIA_PARAMETER_CHANGE MediaParameterChanges);
        
        /// <summary>
        /// Takes the remote endpoint id as a BSTR and the answer as IMediaSessionDataEx, the same
        /// type GetAnswer emits. It returns acceptance through pbAccepted, and the three leading
        /// flags are passed through unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ProcessAnswer([System.Runtime.InteropServices.In] bool bProvisional, [System.Runtime.InteropServices.In] bool bOfferForked, [System.Runtime.InteropServices.In] bool bAcceptEarlyMedia, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrRemoteEndpointId, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IMediaSessionDataEx pAnswerSessionData, out bool pbAccepted);
        
        /// <summary>
        /// Unlike the other string parameters in this file, RemoteTag is marshaled as LPWStr, a
        /// null-terminated UTF-16 pointer rather than a length-prefixed BSTR. The native side sees
        /// a different layout.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CancelAnswer([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string RemoteTag);
        
        /// <summary>
        /// Returns offer data as an IMediaCollectionEx. That type matches the
        /// pMediaOfferSessionData parameter of GetAnswer and the pOfferSessionData parameter of
        /// IMediaPlatformEx.GetBestMediaParameters.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StartNegotiation([System.Runtime.InteropServices.In] bool bProcessReceivedOffer, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IMediaCollectionEx ppOfferSessionData);
        
        /// <summary>
        /// Takes only a status enum and returns nothing. Any native rejection of the status
        /// therefore shows up only as an exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CompleteNegotiation([System.Runtime.InteropServices.In] MM_EX_NEGOTIATION_STATUS Status);
        
        /// <summary>
        /// The value is marshaled as UnmanagedType.Struct, which for object means a VARIANT. Its
        /// managed type must be one the VARIANT marshaler can convert. The operation context is
        /// marked optional, so C# callers may leave it out.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetProperty([System.Runtime.InteropServices.In] MM_EX_FLOW_PROPERTY enPropertyId, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object vPropertyValue, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IMediaOperationContextEx pOperationContext);
        
        /// <summary>
        /// The property value comes back as a VARIANT converted to object. Callers must cast it to
        /// whatever type the native side stored for that MM_EX_FLOW_PROPERTY.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void QueryProperty([System.Runtime.InteropServices.In] MM_EX_FLOW_PROPERTY enPropertyId, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] out object pvPropertyValue);
        
        /// <summary>
        /// Returns the flow's channels as a collection interface, the same container type used for
        /// parameters and devices.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void QueryMediaChannels([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IMediaCollectionEx ppMediaChannelCollection);
    }

    /// <summary>
    /// HID device surface covering LEDs, LCD text and display, icons and button capability queries.
    /// Capabilities are asked per button, LED or field rather than returned as one set.
    /// </summary>
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown),
     System.Runtime.InteropServices.Guid("6CCC97A4-0513-4663-A2C1-04EA842F8C93"), System.Runtime.InteropServices.TypeIdentifier]
    public interface IMediaHidDeviceEx {
        
        [System.Runtime.InteropServices.DispId(1610678272)]
        string UcCertificationString {[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get;}
        
        /// <summary>
        /// Switches a single LED, chosen by MM_EX_HID_LED, on or off. get_IsLEDSupported can be
        /// asked first with the same enum.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetLEDState([System.Runtime.InteropServices.In] MM_EX_HID_LED enLEDType, [System.Runtime.InteropServices.In] bool vbOn);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetPresenceLED([System.Runtime.InteropServices.In] MM_EX_PRESENCE_STATE enPresenceState);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetLCDText([System.Runtime.InteropServices.In] MM_EX_HID_LCD_TEXT_FIELD enTextFieldType, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrTextValue);
        
        /// <summary>
        /// Sets one presence state and four on/off icon flags in a single call, so all five are
        /// sent together rather than one at a time.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetIcons([System.Runtime.InteropServices.In] MM_EX_PRESENCE_STATE enPresenceState, [System.Runtime.InteropServices.In] bool vbCallForwarding, [System.Runtime.InteropServices.In] bool vbNewVoicemail, [System.Runtime.InteropServices.In] bool vbSpeaker, [System.Runtime.InteropServices.In] bool vbMute);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDisplayControl([System.Runtime.InteropServices.In] MM_EX_HID_LCD_SCREEN_SELECT enScreenSelect, [System.Runtime.InteropServices.In] MM_EX_HID_LCD_BACKLIGHT enBacklight, [System.Runtime.InteropServices.In] MM_EX_HID_LCD_CLEAR_DISPLAY enClearDisplay, [System.Runtime.InteropServices.In] MM_EX_HID_LCD_ENABLE_DISPLAY enEnableDisplay);
        
        /// <summary>
        /// All three values are 16-bit unsigned and passed by value, so callers holding int values
        /// must narrow them to ushort before the call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDisplaySetupInfo([System.Runtime.InteropServices.In] ushort LanguageID, [System.Runtime.InteropServices.In] ushort DisplayMajorVersion, [System.Runtime.InteropServices.In] ushort DisplayMinorVersion);

        /// <summary>
        /// Declared as an ordinary method named get_IsButtonSupported because C# cannot declare a
        /// named property with a parameter. It still occupies one vtable slot, and that keeps later
        /// positions aligned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool get_IsButtonSupported([System.Runtime.InteropServices.In] MM_EX_HID_INPUT_BUTTON enButton);

        /// <summary>
        /// Returns how the given button is implemented, using the same MM_EX_HID_INPUT_BUTTON key
        /// as get_IsButtonSupported.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        MM_EX_HID_INPUT_BUTTON_IMPLEMENTATION_TYPE get_ButtonImplementationType([System.Runtime.InteropServices.In] MM_EX_HID_INPUT_BUTTON enButton);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool get_IsLEDSupported([System.Runtime.InteropServices.In] MM_EX_HID_LED enLED);
        
        /// <summary>
        /// The DispId 1610678282 is the base plus 10, matching this property's position as the
        /// eleventh member. The get_ methods each hold a position the same way a property does.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610678282)]
        bool HasLCDScreen {[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;}

        /// <summary>
        /// Asks per text field, using the same enum that SetLCDText takes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool get_IsLCDFieldSupported([System.Runtime.InteropServices.In] MM_EX_HID_LCD_TEXT_FIELD enLCDTextField);

        /// <summary>
        /// Last slot of the interface. Adding members after it keeps earlier slots valid, but
        /// inserting before it would not.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ResetAll();
    }

    /// <summary>
    /// Platform entry point. It creates calls, tuners, sinks and player devices, and it queries,
    /// sets and re-enumerates devices, plus handles bandwidth notifications and per-interface media
    /// policy.
    /// </summary>
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("77E4A9C1-D72C-4FC6-BE72-3070770DC8EF"),
     System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown), System.Runtime.InteropServices.TypeIdentifier]
    public interface IMediaPlatformEx {
        
        /// <summary>
        /// The flag is passed straight to the native Initialize. If initialization fails, an
        /// exception is thrown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Initialize([System.Runtime.InteropServices.In] bool vbWaitForDeviceInitialization);
        
        /// <summary>
        /// PreserveSig with a void return means any HRESULT from the native Shutdown is discarded.
        /// A failing shutdown raises no exception, so callers get no error signal from this call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Shutdown();
        
        /// <summary>
        /// Takes a wait flag the same way Initialize does. Any failure is raised as an exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ReenumerateDevices([System.Runtime.InteropServices.In] bool fWaitForDeviceEnumeration);
        
        /// <summary>
        /// CreateMediaDeviceTuner and GetMediaDeviceOptionsTuner each return an interface through
        /// an out parameter. The caller owns the resulting wrapper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CreateMediaDeviceTuner([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IMediaDeviceTunerEx ppMediaDeviceTuner);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMediaDeviceOptionsTuner([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IMediaDeviceOptionsTunerEx ppMediaDeviceOptionsTuner);

        /// <summary>
        /// Both strings are BSTRs, fConference and ulMaxVideoChannels are passed by value, and the
        /// settings object goes in as an interface pointer. The new call comes back as
        /// IMediaCallEx.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CreateMediaCall([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrLocalUri, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrHostName, [System.Runtime.InteropServices.In] bool fConference, [System.Runtime.InteropServices.In] uint ulMaxVideoChannels, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IMediaSettingsEx pMediaSettings, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IMediaCallEx ppMediaCall);
        
        /// <summary>
        /// Both filters are passed as raw uint values, and the matching devices come back in one
        /// IMediaCollectionEx.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void QueryMediaDevices([System.Runtime.InteropServices.In] uint ulMediaTypes, [System.Runtime.InteropServices.In] uint ulMediaDirections, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IMediaCollectionEx ppDeviceCollection);
        
        /// <summary>
        /// A device is addressed by the pair of extended media type and attach point.
        /// SetDefaultDevice below uses the same pair, so a value read here can be written back for
        /// the same key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void QueryDefaultDevice([System.Runtime.InteropServices.In] MM_EX_EXTENDED_MEDIA_TYPE eMediaType, [System.Runtime.InteropServices.In] MM_EX_ATTACH_POINT eAttachPoint, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IMediaDeviceEx ppMediaDevice);
        
        /// <summary>
        /// Takes the device as an interface pointer, so it must be a COM object such as one
        /// obtained from QueryDefaultDevice or QueryMediaDevices.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDefaultDevice([System.Runtime.InteropServices.In] MM_EX_EXTENDED_MEDIA_TYPE eMediaType, [System.Runtime.InteropServices.In] MM_EX_ATTACH_POINT eAttachPoint, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IMediaDeviceEx pMediaDevice);
        
        /// <summary>
        /// Takes the basic MM_EX_MEDIA_TYPE, not the extended type used for default devices.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CreateFileSink([System.Runtime.InteropServices.In] MM_EX_MEDIA_TYPE eMediaType, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IMediaFileSinkEx ppMediaFileSink);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CreateVideoSinkDevice([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IMediaVideoSinkDeviceEx ppVideoSinkDevice);
        
        /// <summary>
        /// The source path goes in as a BSTR. The player device is returned as IMediaDeviceEx, the
        /// same type SetDefaultDevice accepts.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CreateMediaPlayerDevice([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrMediaPlayerFileSource, [System.Runtime.InteropServices.In] MM_EX_MEDIA_TYPE eMediaType, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IMediaDeviceEx ppMediaPlayerDevice);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnableMqdProcessor();
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void FlushLogs();
        
        /// <summary>
        /// Reports support through an out bool instead of a return value. An unknown feature may
        /// throw rather than yield false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsFeatureSupported([System.Runtime.InteropServices.In] MM_EX_FEATURE_EX eFeature, out bool pfSupported);
        
        /// <summary>
        /// Registration is keyed by Id together with a media type. UnregisterBandwidthNotification
        /// below takes only the Id, so it is keyed by Id alone.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RegisterBandwidthNotification([System.Runtime.InteropServices.In] uint Id, [System.Runtime.InteropServices.In] MM_EX_MEDIA_TYPE MediaType);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UnregisterBandwidthNotification([System.Runtime.InteropServices.In] uint Id);

        /// <summary>
        /// Combines an enable flag, one interface type and a uint of media types in one call.
        /// GetMediaTypesDisabledForNetworkInterface reads back a uint for the same interface type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetNetworkInterfacePolicyForMedia([System.Runtime.InteropServices.In] bool fEnable, [System.Runtime.InteropServices.In] MM_EX_INTERFACE_TYPE eInterfaceType, [System.Runtime.InteropServices.In] uint ulMediaTypes);
        
        /// <summary>
        /// Returns the media types through an out uint for the given interface type, mirroring the
        /// ulMediaTypes argument of SetNetworkInterfacePolicyForMedia.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMediaTypesDisabledForNetworkInterface([System.Runtime.InteropServices.In] MM_EX_INTERFACE_TYPE eInterfaceType, out uint ulMediaTypes);
        
        /// <summary>
        /// Takes an offer collection, two uint values, a bypass-info interface, a strict-parsing
        /// flag and a required security level. It returns five outputs: a session index, an ICE
        /// version, a bypass state and two collections. If the call throws, none of the outputs
        /// should be used.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetBestMediaParameters([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IMediaCollectionEx pOfferSessionData, [System.Runtime.InteropServices.In] uint dwSupportedIceVersions, [System.Runtime.InteropServices.In] uint dwVerificationFlags, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IMediaByPassInfoEx pBypassInfo, [System.Runtime.InteropServices.In] bool fStrictAttributeParsing, [System.Runtime.InteropServices.In] MM_EX_SECURITY_LEVEL enRequiredSecurityLevel, out uint pulSelectedSessionIndex, out MM_EX_ICE_VERSION penIceVersion, out MM_EX_BYPASS_STATE penBypassState, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IMediaCollectionEx ppDeviceCapabilities, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IMediaCollectionEx ppMediaParams);
        
        /// <summary>
        /// Its DispId 1610678292 is the base plus 20, matching its position after twenty earlier
        /// members. Any member added above it would shift that correspondence.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610678292)]
        MM_EX_VDI_PAIRING_STATE PairingState {[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;}
    }
}
