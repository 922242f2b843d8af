/*
 * Describes, as a dispatch-only COM interface, the callbacks a media flow raises during
 * offer/answer negotiation, connectivity changes, channel creation and property sets. Each method
 * is called through IDispatch::Invoke by the number in its DispId, so those numbers, not the
 * declaration order, decide which method a call reaches. Every callback passes the raising flow as
 * its first argument.
 */
namespace SFB.MediaManagerEx
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("6683618D-C9BC-45DF-BE5E-48108CDD85D2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeIdentifier]
    public interface _IMediaFlowEventsEx
    {
        [DispId(400)]
        void NegotiationRequired([In, MarshalAs(UnmanagedType.Interface)] IMediaFlowEx pSource);
        /// <summary>
        /// hrVal is an HRESULT marshalled to a plain int. Under the HRESULT convention a negative
        /// value is a failure code, so check it before trusting pOfferSessionData.
        /// </summary>
        [DispId(401)]
        void OfferReady([In, MarshalAs(UnmanagedType.Interface)] IMediaFlowEx pSource, [In, MarshalAs(UnmanagedType.Error)] int hrVal, [In, MarshalAs(UnmanagedType.Interface)] IMediaCollectionEx pOfferSessionData);
        /// <summary>
        /// The same HRESULT rule applies here. vbProvisional and enMediaParameterChanges arrive
        /// alongside the answer session data in one call.
        /// </summary>
        [DispId(402)]
        void AnswerReady([In, MarshalAs(UnmanagedType.Interface)] IMediaFlowEx pSource, [In, MarshalAs(UnmanagedType.Error)] int hrVal, [In] bool vbProvisional, [In, MarshalAs(UnmanagedType.Interface)] IMediaSessionDataEx pAnswerSessionData, [In] MM_EX_MEDIA_PARAMETER_CHANGE enMediaParameterChanges);
        [DispId(403)]
        void ConnectivityChanged([In, MarshalAs(UnmanagedType.Interface)] IMediaFlowEx pSource, [In] bool vbConnected, [In] bool vbLosslessMode);
        [DispId(404)]
        void ChannelCreated([In, MarshalAs(UnmanagedType.Interface)] IMediaFlowEx pSource, [In, MarshalAs(UnmanagedType.Interface)] IMediaChannelEx pChannel);
        [DispId(405)]
        void OnProcessAnswerDone([In, MarshalAs(UnmanagedType.Interface)] IMediaFlowEx pEventSource, [In] bool bProvisional, [In, MarshalAs(UnmanagedType.BStr)] string bstrRemoteEndpointId, [In, MarshalAs(UnmanagedType.Error)] int hrVal, [In] bool vbAccepted);
        [DispId(406)]
        void OnCompleteNegotiationDone([In, MarshalAs(UnmanagedType.Interface)] IMediaFlowEx pEventSource, [In] MM_EX_NEGOTIATION_STATUS enStatus, [In, MarshalAs(UnmanagedType.Error)] int hrVal);
        /// <summary>
        /// vPropertyValue is a VARIANT unmarshalled into object, so its runtime type must be
        /// checked before casting. The original operation context is passed back with the result.
        /// </summary>
        [DispId(407)]
        void OnSetProperty([In, MarshalAs(UnmanagedType.Interface)] IMediaFlowEx pEventSource, [In] MM_EX_FLOW_PROPERTY enPropertyId, [In, MarshalAs(UnmanagedType.Struct)] object vPropertyValue, [In, MarshalAs(UnmanagedType.Error)] int hrVal, [In, MarshalAs(UnmanagedType.Interface)] IMediaOperationContextEx pOriginalOperationContext);
    }
}
