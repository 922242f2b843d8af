/*
 * Declares the managed side of two COM event sources, one for media channels and one for media
 * devices, so that managed code can receive their callbacks. Each source is described in three
 * parts that must stay in step: a dispatch-only sink interface whose DispIds route incoming calls,
 * an event interface that exposes the same calls as .NET events, and one delegate type per call
 * with the same parameter list. Code subscribes with += on an object cast to
 * _IMediaChannelEventsEx_Event or _IMediaDeviceEventsEx_Event. The runtime then connects a sink
 * for the matching dispinterface and forwards each dispatched call to the delegates attached to
 * the same-named event. Nothing here keeps state, and every parameter is marshaled in only.
 */
namespace SFB.MediaManagerEx {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Sink dispinterface for channel events. Because it is InterfaceIsIDispatch, the source calls
    /// it through IDispatch with a DispId, so the names and the order of methods here do not route
    /// calls; the DispIds 500 to 513 and the parameter positions do. The Guid must equal the
    /// interface ID the source uses for this outgoing interface, or connecting a sink fails. The
    /// bare TypeIdentifier makes the Guid the identity for type equivalence.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("90CC8F7D-4E98-4A85-BBA0-D1B5D70878FB")]
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface _IMediaChannelEventsEx {
        
        /// <summary>
        /// Carries the channel that fired, then its previous and its new MM_EX_CHANNEL_STATE, in
        /// that order. Arguments bind by position, so swapping the two state parameters here would
        /// still compile and would silently hand handlers the states reversed. A handler can spot a
        /// real transition by comparing enOldState with enNewState.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(500)]
        void StateChanged(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_CHANNEL_STATE enOldState, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_CHANNEL_STATE enNewState);
        
        /// <summary>
        /// Reports the outcome of a connectivity check as a single bool converted from the dispatch
        /// argument. This signature carries no error code, so a handler learns only whether the
        /// check succeeded, along with the channel it ran on.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(501)]
        void ConnectivityCheckCompleted(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    bool vbSucceed);
        
        /// <summary>
        /// Passes direction, event kind and cause as three separate enum values in the order the
        /// source sends them. The three are distinct enum types, so the compiler stops them from
        /// being swapped at a call site. A value the source sends that matches no declared member
        /// still arrives unchanged as that enum type, so a switch over it needs a default branch.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(502)]
        void MediaChanged(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_DIRECTION enDirection, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_EVENT enEventType, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_EVENT_CAUSE enEventReason);
        
        /// <summary>
        /// Gives the 32-bit ulSsrc and codec for a file sink in one direction, plus two 64-bit
        /// unsigned timestamps. Differences between timestamps wrap instead of going negative: with
        /// ullTimestamp 5 and ullFileTimestamp 7, computing 5 - 7 in unchecked ulong yields
        /// 18446744073709551614. A handler that subtracts should therefore check which value is
        /// larger first.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(503)]
        void FileSinkSsrcChanged(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_DIRECTION enDirection, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulSsrc, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_CODEC_ID enCodec, 
                    [System.Runtime.InteropServices.InAttribute()]
                    ulong ullTimestamp, 
                    [System.Runtime.InteropServices.InAttribute()]
                    ulong ullFileTimestamp);
        
        /// <summary>
        /// Has the same shape as FileSinkSsrcChanged except that an MM_EX_MEDIA_EVENT replaces the
        /// uint ulSsrc. Since both methods end with codec and two ulong timestamps, a parameter
        /// inserted or dropped here would shift those values rather than fail. Its delegate and
        /// this method must change together.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(504)]
        void FileSinkStateChanged(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_DIRECTION enDirection, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_EVENT enEvent, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_CODEC_ID enCodec, 
                    [System.Runtime.InteropServices.InAttribute()]
                    ulong ullTimestamp, 
                    [System.Runtime.InteropServices.InAttribute()]
                    ulong ullFileTimestamp);
        
        /// <summary>
        /// Passes two interface pointers, the channel and the device, followed by a signed int
        /// level. No range is enforced here, so a handler receives whatever int the source sends,
        /// negative values included. Both pointers arrive as runtime callable wrappers over the
        /// source's objects.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(505)]
        void DeviceIntensityChanged(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaDeviceEx pMediaDevice, 
                    [System.Runtime.InteropServices.InAttribute()]
                    int nIntensityLevel);
        
        /// <summary>
        /// Reports which MM_EX_ATTACH_POINT changed, the device before and after, and an
        /// MM_EX_DEVICE_CHANGE_REASON. If the source passes a null interface pointer for either
        /// device, it arrives as null. Handlers should therefore test pOldMediaDevice and
        /// pNewMediaDevice before using them.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(506)]
        void DeviceChanged(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_ATTACH_POINT enAttachPoint, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaDeviceEx pOldMediaDevice, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaDeviceEx pNewMediaDevice, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_DEVICE_CHANGE_REASON enReason);
        
        /// <summary>
        /// The description crosses as a BSTR and reaches the handler as a managed string. A null
        /// BSTR becomes null rather than an empty string. It is keyed by the uint ulSsrc and
        /// stamped with a ulong time value, in that parameter order.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(507)]
        void SourceDescriptionChanged(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulSsrc, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                    string bstrSourceDescription, 
                    [System.Runtime.InteropServices.InAttribute()]
                    ulong ullTimestamp);
        
        /// <summary>
        /// Hands over the contributing sources as an IMediaCollectionEx wrapper plus a ulong
        /// timestamp. A handler that stores the collection keeps the underlying COM object alive
        /// until the wrapper is collected or released. A handler should therefore hold it only as
        /// long as it is needed.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(508)]
        void ContributingSourcesChanged(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaCollectionEx pContributingSources, 
                    [System.Runtime.InteropServices.InAttribute()]
                    ulong ullTimestamp);
        
        /// <summary>
        /// Carries the previous and current receive size as four uint values, width before height
        /// each time, plus a preview flag. A change from 640 by 360 to 1280 by 720 arrives as
        /// ulPrevWidth 640, ulPrevHeight 360, ulCurWidth 1280, ulCurHeight 720. Because all four
        /// are uint, reordering them would compile and silently mix up the values.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(509)]
        void ReceiveVideoSizeChanged(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulPrevWidth, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulPrevHeight, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulCurWidth, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulCurHeight, 
                    [System.Runtime.InteropServices.InAttribute()]
                    bool vbIsPreview);
        
        /// <summary>
        /// Reports a quality event type and level, whether the source is local, and the uint
        /// ulSourceSsrc of that source. The bool and the uint are the last two positional
        /// arguments. A handler filtering on vbIsLocalSource reads the value the source placed
        /// fourth.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(510)]
        void QualityChanged(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_QUALITY_CHANGE_EVENT_TYPE enQualityEventType, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_QUALITY enQuality, 
                    [System.Runtime.InteropServices.InAttribute()]
                    bool vbIsLocalSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulSourceSsrc);
        
        /// <summary>
        /// VideoSubscriptionRequested and VideoSubscriptionChanged take identical parameters, so
        /// only DispId 511 versus 512 tells the runtime which one was fired. One handler method can
        /// be attached to both events and will compile. If it must react differently, it needs to
        /// be registered separately for each event.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(511)]
        void VideoSubscriptionRequested(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_DIRECTION enDirection, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulVideoSourceId, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulSubscriberCount);
        
        /// <summary>
        /// Same parameters as VideoSubscriptionRequested: direction, a uint ulVideoSourceId and a
        /// uint ulSubscriberCount. It is reached only through DispId 512, so changing that number
        /// would route these calls to the wrong member or to none.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(512)]
        void VideoSubscriptionChanged(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_DIRECTION enDirection, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulVideoSourceId, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulSubscriberCount);
        
        /// <summary>
        /// Reports the result of setting a channel property. The VARIANT value becomes an object:
        /// an empty VARIANT arrives as null and a 4-byte integer as a boxed int. hrVal carries an
        /// HRESULT in a plain int, so a value with the high bit set, such as 0x80004005, reads as
        /// -2147467259, and any negative value means failure. pOriginalOperationContext is passed
        /// back alongside that result.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(513)]
        void OnSetProperty(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pEventSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_CHANNEL_PROPERTY enPropertyId, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_DIRECTION enDirection, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
                    object vPropertyValue, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Error)]
                    int hrVal, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaOperationContextEx pOriginalOperationContext);
    }
    
    /// <summary>
    /// Delegate for ConnectivityCheckCompleted; its parameters must match that dispinterface
    /// method, since the sink invokes it with the same arguments. The TypeIdentifier scope and name
    /// give it its identity for type equivalence, so changing either string stops it matching other
    /// definitions of the same type.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaChannelEventsEx_ConnectivityCheckCompletedEventHandler")]
    public delegate void _IMediaChannelEventsEx_ConnectivityCheckCompletedEventHandler(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    bool vbSucceed);
    
    /// <summary>
    /// Delegate for ContributingSourcesChanged, taking the channel, the IMediaCollectionEx wrapper
    /// and the ulong timestamp in the dispinterface's order.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaChannelEventsEx_ContributingSourcesChangedEventHandler")]
    public delegate void _IMediaChannelEventsEx_ContributingSourcesChangedEventHandler(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaCollectionEx pContributingSources, 
                    [System.Runtime.InteropServices.InAttribute()]
                    ulong ullTimestamp);
    
    /// <summary>
    /// Delegate for DeviceChanged. Its five parameters, attach point, old device, new device and
    /// reason, mirror DispId 506 position for position, and either device may be null.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaChannelEventsEx_DeviceChangedEventHandler")]
    public delegate void _IMediaChannelEventsEx_DeviceChangedEventHandler(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_ATTACH_POINT enAttachPoint, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaDeviceEx pOldMediaDevice, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaDeviceEx pNewMediaDevice, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_DEVICE_CHANGE_REASON enReason);
    
    /// <summary>
    /// Delegate for DeviceIntensityChanged, matching DispId 505: channel, device, then the signed
    /// int level.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaChannelEventsEx_DeviceIntensityChangedEventHandler")]
    public delegate void _IMediaChannelEventsEx_DeviceIntensityChangedEventHandler(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaDeviceEx pMediaDevice, 
                    [System.Runtime.InteropServices.InAttribute()]
                    int nIntensityLevel);
    
    /// <summary>
    /// Event view of the channel sink. ComEventInterface ties these events to
    /// _IMediaChannelEventsEx. The first += on a cast COM object connects a sink to the source, and
    /// that sink forwards each dispatched call to the handlers of the same-named event. Each
    /// event's delegate type must have the same parameter list as the method of that name in
    /// _IMediaChannelEventsEx.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(SFB.MediaManagerEx._IMediaChannelEventsEx), typeof(SFB.MediaManagerEx._IMediaChannelEventsEx))]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaChannelEventsEx_Event")]
    public interface _IMediaChannelEventsEx_Event {
        
        /// <summary>
        /// Subscribing here receives DispId 500 calls. Removing handlers with -= uses the same
        /// delegate instance that was added, as with any .NET event.
        /// </summary>
        event SFB.MediaManagerEx._IMediaChannelEventsEx_StateChangedEventHandler StateChanged;
        
        /// <summary>
        /// Fires for DispId 501 with the channel and the bool outcome.
        /// </summary>
        event SFB.MediaManagerEx._IMediaChannelEventsEx_ConnectivityCheckCompletedEventHandler ConnectivityCheckCompleted;
        
        event SFB.MediaManagerEx._IMediaChannelEventsEx_MediaChangedEventHandler MediaChanged;
        
        /// <summary>
        /// FileSinkSsrcChanged and FileSinkStateChanged differ only in their third parameter, so
        /// the delegate types must not be exchanged.
        /// </summary>
        event SFB.MediaManagerEx._IMediaChannelEventsEx_FileSinkSsrcChangedEventHandler FileSinkSsrcChanged;
        
        event SFB.MediaManagerEx._IMediaChannelEventsEx_FileSinkStateChangedEventHandler FileSinkStateChanged;
        
        event SFB.MediaManagerEx._IMediaChannelEventsEx_DeviceIntensityChangedEventHandler DeviceIntensityChanged;
        
        event SFB.MediaManagerEx._IMediaChannelEventsEx_DeviceChangedEventHandler DeviceChanged;
        
        event SFB.MediaManagerEx._IMediaChannelEventsEx_SourceDescriptionChangedEventHandler SourceDescriptionChanged;
        
        /// <summary>
        /// The collection passed to these handlers is a COM wrapper whose lifetime outlasts the
        /// call if a handler keeps it.
        /// </summary>
        event SFB.MediaManagerEx._IMediaChannelEventsEx_ContributingSourcesChangedEventHandler ContributingSourcesChanged;
        
        event SFB.MediaManagerEx._IMediaChannelEventsEx_ReceiveVideoSizeChangedEventHandler ReceiveVideoSizeChanged;
        
        event SFB.MediaManagerEx._IMediaChannelEventsEx_QualityChangedEventHandler QualityChanged;
        
        /// <summary>
        /// VideoSubscriptionRequested and VideoSubscriptionChanged are separate events even though
        /// their handlers take the same parameters.
        /// </summary>
        event SFB.MediaManagerEx._IMediaChannelEventsEx_VideoSubscriptionRequestedEventHandler VideoSubscriptionRequested;
        
        event SFB.MediaManagerEx._IMediaChannelEventsEx_VideoSubscriptionChangedEventHandler VideoSubscriptionChanged;
        
        /// <summary>
        /// Channel property results; the device sink declares its own OnSetProperty event with a
        /// different delegate.
        /// </summary>
        event SFB.MediaManagerEx._IMediaChannelEventsEx_OnSetPropertyEventHandler OnSetProperty;
    }
    
    /// <summary>
    /// Delegate for FileSinkSsrcChanged; its six parameters follow DispId 503 exactly, with both
    /// timestamps as ulong.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaChannelEventsEx_FileSinkSsrcChangedEventHandler")]
    public delegate void _IMediaChannelEventsEx_FileSinkSsrcChangedEventHandler(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_DIRECTION enDirection, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulSsrc, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_CODEC_ID enCodec, 
                    [System.Runtime.InteropServices.InAttribute()]
                    ulong ullTimestamp, 
                    [System.Runtime.InteropServices.InAttribute()]
                    ulong ullFileTimestamp);
    
    /// <summary>
    /// Delegate for FileSinkStateChanged, matching DispId 504, where an MM_EX_MEDIA_EVENT takes the
    /// third position.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaChannelEventsEx_FileSinkStateChangedEventHandler")]
    public delegate void _IMediaChannelEventsEx_FileSinkStateChangedEventHandler(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_DIRECTION enDirection, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_EVENT enEvent, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_CODEC_ID enCodec, 
                    [System.Runtime.InteropServices.InAttribute()]
                    ulong ullTimestamp, 
                    [System.Runtime.InteropServices.InAttribute()]
                    ulong ullFileTimestamp);
    
    /// <summary>
    /// Delegate for MediaChanged, taking direction, event type and cause in the order DispId 502
    /// sends them.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaChannelEventsEx_MediaChangedEventHandler")]
    public delegate void _IMediaChannelEventsEx_MediaChangedEventHandler(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_DIRECTION enDirection, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_EVENT enEventType, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_EVENT_CAUSE enEventReason);
    
    /// <summary>
    /// Delegate for the channel OnSetProperty. The object value and the int HRESULT follow the
    /// marshaling of DispId 513, so a handler checks hrVal below zero for failure before trusting
    /// vPropertyValue.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaChannelEventsEx_OnSetPropertyEventHandler")]
    public delegate void _IMediaChannelEventsEx_OnSetPropertyEventHandler(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pEventSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_CHANNEL_PROPERTY enPropertyId, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_DIRECTION enDirection, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
                    object vPropertyValue, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Error)]
                    int hrVal, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaOperationContextEx pOriginalOperationContext);
    
    /// <summary>
    /// Delegate for QualityChanged, matching DispId 510 through the trailing bool and uint source
    /// identifier.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaChannelEventsEx_QualityChangedEventHandler")]
    public delegate void _IMediaChannelEventsEx_QualityChangedEventHandler(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_QUALITY_CHANGE_EVENT_TYPE enQualityEventType, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_QUALITY enQuality, 
                    [System.Runtime.InteropServices.InAttribute()]
                    bool vbIsLocalSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulSourceSsrc);
    
    /// <summary>
    /// Delegate for ReceiveVideoSizeChanged; previous width, previous height, current width and
    /// current height must stay in this order to line up with DispId 509.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaChannelEventsEx_ReceiveVideoSizeChangedEventHandler")]
    public delegate void _IMediaChannelEventsEx_ReceiveVideoSizeChangedEventHandler(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulPrevWidth, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulPrevHeight, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulCurWidth, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulCurHeight, 
                    [System.Runtime.InteropServices.InAttribute()]
                    bool vbIsPreview);
    
    /// <summary>
    /// Delegate for SourceDescriptionChanged; the BSTR description arrives as a managed string that
    /// can be null.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaChannelEventsEx_SourceDescriptionChangedEventHandler")]
    public delegate void _IMediaChannelEventsEx_SourceDescriptionChangedEventHandler(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulSsrc, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                    string bstrSourceDescription, 
                    [System.Runtime.InteropServices.InAttribute()]
                    ulong ullTimestamp);
    
    /// <summary>
    /// Delegate for StateChanged, with the old state before the new one, as in DispId 500.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaChannelEventsEx_StateChangedEventHandler")]
    public delegate void _IMediaChannelEventsEx_StateChangedEventHandler(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_CHANNEL_STATE enOldState, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_CHANNEL_STATE enNewState);
    
    /// <summary>
    /// Delegate for VideoSubscriptionChanged; its shape equals the Requested delegate, but the two
    /// are distinct types tied to different events.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaChannelEventsEx_VideoSubscriptionChangedEventHandler")]
    public delegate void _IMediaChannelEventsEx_VideoSubscriptionChangedEventHandler(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_DIRECTION enDirection, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulVideoSourceId, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulSubscriberCount);
    
    /// <summary>
    /// Delegate for VideoSubscriptionRequested, matching DispId 511: channel, direction, source id,
    /// subscriber count.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaChannelEventsEx_VideoSubscriptionRequestedEventHandler")]
    public delegate void _IMediaChannelEventsEx_VideoSubscriptionRequestedEventHandler(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaChannelEx pSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_MEDIA_DIRECTION enDirection, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulVideoSourceId, 
                    [System.Runtime.InteropServices.InAttribute()]
                    uint ulSubscriberCount);
    
    /// <summary>
    /// Sink dispinterface for device events, with one method at DispId 600, apart from the 500
    /// range used by channels. Its own Guid lets a device object's source connect this sink
    /// independently of any channel sink. As with the channel sink, calls route by DispId and
    /// position through IDispatch.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("F94092AA-F3C5-49AB-AAFE-1F607B39DBC4")]
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface _IMediaDeviceEventsEx {
        
        /// <summary>
        /// Device property result. Unlike the channel version it has no direction parameter, so the
        /// value, HRESULT and context sit one position earlier. Handlers written for the channel
        /// signature cannot be reused here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(600)]
        void OnSetProperty(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaDeviceEx pEventSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_DEVICE_PROPERTY enPropertyId, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
                    object vPropertyValue, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Error)]
                    int hrVal, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaOperationContextEx pOriginalOperationContext);
    }
    
    /// <summary>
    /// Event view of the device sink, linked by ComEventInterface to _IMediaDeviceEventsEx. The
    /// first += on a cast device object connects the sink, and DispId 600 calls are forwarded to
    /// OnSetProperty handlers.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(SFB.MediaManagerEx._IMediaDeviceEventsEx), typeof(SFB.MediaManagerEx._IMediaDeviceEventsEx))]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaDeviceEventsEx_Event")]
    public interface _IMediaDeviceEventsEx_Event {
        
        /// <summary>
        /// Receives device property results; the handler type is the device delegate, not the
        /// channel one.
        /// </summary>
        event SFB.MediaManagerEx._IMediaDeviceEventsEx_OnSetPropertyEventHandler OnSetProperty;
    }
    
    /// <summary>
    /// Delegate for the device OnSetProperty. Its parameters must match DispId 600: source device,
    /// property id, VARIANT value as object, HRESULT as int, and the operation context.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaDeviceEventsEx_OnSetPropertyEventHandler")]
    public delegate void _IMediaDeviceEventsEx_OnSetPropertyEventHandler(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaDeviceEx pEventSource, 
                    [System.Runtime.InteropServices.InAttribute()]
                    MM_EX_DEVICE_PROPERTY enPropertyId, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
                    object vPropertyValue, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Error)]
                    int hrVal, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    IMediaOperationContextEx pOriginalOperationContext);
}
