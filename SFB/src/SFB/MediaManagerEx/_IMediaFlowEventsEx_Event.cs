/*
 * Exposes the flow callbacks as .NET events, one for each method of _IMediaFlowEventsEx, each
 * typed by its matching delegate. The ComEventInterface attribute links this interface to the COM
 * source interface. The runtime can then attach and detach handlers through COM connection points,
 * so no code has to implement the dispatch interface by hand.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaFlowEventsEx_Event"), ComEventInterface(typeof(_IMediaFlowEventsEx), typeof(_IMediaFlowEventsEx))]
    public interface _IMediaFlowEventsEx_Event
    {
        event _IMediaFlowEventsEx_NegotiationRequiredEventHandler NegotiationRequired;

        event _IMediaFlowEventsEx_OfferReadyEventHandler OfferReady;

        event _IMediaFlowEventsEx_AnswerReadyEventHandler AnswerReady;

        event _IMediaFlowEventsEx_ConnectivityChangedEventHandler ConnectivityChanged;

        event _IMediaFlowEventsEx_ChannelCreatedEventHandler ChannelCreated;

        event _IMediaFlowEventsEx_OnProcessAnswerDoneEventHandler OnProcessAnswerDone;

        event _IMediaFlowEventsEx_OnCompleteNegotiationDoneEventHandler OnCompleteNegotiationDone;

        event _IMediaFlowEventsEx_OnSetPropertyEventHandler OnSetProperty;
    }
}
