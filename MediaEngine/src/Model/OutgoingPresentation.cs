/*
 * Drives the outgoing presentation of a Call. It can share a monitor by number, a window by handle
 * or a rectangle of a window, continue any of those, or stop. It can also ask whether a window can
 * be shared. Each method builds an OutgoingPresentationMethods request stamped with Owner.CallID
 * and passes it on with optional callbacks. State such as PresentationState, PresentationType,
 * MonitorNumber and WindowHandle changes only through internal setters. CanBeShared is the one
 * query, and it uses SendRequestGetResultInternal to unwrap a typed reply.
 */
using System;
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    public class OutgoingPresentation : RmepObject
    {
        public
        OutgoingPresentation(
            Call owner
        )
        {
            // Every request reads Owner.CallID, so a null owner makes each request method throw
            // NullReferenceException.
            this.Owner = owner;
        }
        
        internal void OnCreated()
        {
        }

        public Call Owner
        {
            get; internal set;
        }


        internal void OnRemoved()
        {
            RemoveFromGlobalRegistries();
        }


        /// <summary>
        /// nMonitor is forwarded without a range check, and MonitorNumber is not updated here.
        /// </summary>
        public void StartMonitorPresentation(
            int nMonitor
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequest(
                new OutgoingPresentationMethods.StartMonitorPresentation()
                {
                    CallID = Owner.CallID,
                    nMonitor = nMonitor,
                }
                , onSuccess
                , onError
            );
        }
        public void StartWindowPresentation(
            IntPtr hWnd
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequest(
                new OutgoingPresentationMethods.StartWindowPresentation()
                {
                    CallID = Owner.CallID,
                    hWnd = hWnd,
                }
                , onSuccess
                , onError
            );
        }
        /// <summary>
        /// PresentationState and ReasonCode are left as they are; only their internal setters
        /// change them.
        /// </summary>
        public void StopPresentation(
            SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequest(
                new OutgoingPresentationMethods.StopPresentation()
                {
                    CallID = Owner.CallID,
                }
                , onSuccess
                , onError
            );
        }

        public DVPresentationReasonCode ReasonCode
        {
            get; internal set;
        }

        public DVPresentationState PresentationState
        {
            get; internal set;
        }

        public DVPresentationType PresentationType
        {
            get; internal set;
        }

        public int MonitorNumber
        {
            get; internal set;
        }

        /// <summary>
        /// Stored as an int, while the methods that start or continue window sharing take the
        /// handle as an IntPtr.
        /// </summary>
        public int WindowHandle
        {
            get; internal set;
        }

        /// <summary>
        /// The Continue methods take the same arguments as their Start counterparts but build
        /// Continue request types. Nothing here checks that a presentation is already running.
        /// </summary>
        public void ContinueMonitorPresentation(
            int nMonitor
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequest(
                new OutgoingPresentationMethods.ContinueMonitorPresentation()
                {
                    CallID = Owner.CallID,
                    nMonitor = nMonitor,
                }
                , onSuccess
                , onError
            );
        }
        public void ContinueWindowPresentation(
            IntPtr hWnd
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequest(
                new OutgoingPresentationMethods.ContinueWindowPresentation()
                {
                    CallID = Owner.CallID,
                    hWnd = hWnd,
                }
                , onSuccess
                , onError
            );
        }

        /// <summary>
        /// Receives the unwrapped boolean together with the presentation object that issued the
        /// query.
        /// </summary>
        public delegate void CanBeSharedSuccessHandler(RmepObject sender, bool result);

        public void CanBeShared(
            IntPtr hWnd
            , CanBeSharedSuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequestGetResultInternal(
                new OutgoingPresentationMethods.CanBeShared()
                {
                    CallID = Owner.CallID,
                    hWnd = hWnd,
                }
                , (sender, reply) => {
                    // The reply is cast directly to CanBeSharedReply, so a reply of another type
                    // raises InvalidCastException inside this callback.
                    var result = ((OutgoingPresentationMethods.CanBeSharedReply)reply).CanBeShared;
                    // With no onSuccess the result is read and discarded. When onSuccess is
                    // present, it gets this object as the sender rather than the lambda's sender.
                    if (onSuccess != null)
                    {
                        onSuccess(this, result);
                    }
                }
                , onError
            );
        }
        /// <summary>
        /// Origin and size are forwarded as given, with no check that they are positive or lie
        /// inside the window. For example, a left-top of (100, 50) with a 640 by 480 area is sent
        /// as exactly those four ints.
        /// </summary>
        public void StartAreaPresentation(
            IntPtr hWnd
            , int nLeftTopX
            , int nLeftTopY
            , int nAreaWidth
            , int nAreaHeight
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequest(
                new OutgoingPresentationMethods.StartAreaPresentation()
                {
                    CallID = Owner.CallID,
                    hWnd = hWnd,
                    nLeftTopX = nLeftTopX,
                    nLeftTopY = nLeftTopY,
                    nAreaWidth = nAreaWidth,
                    nAreaHeight = nAreaHeight,
                }
                , onSuccess
                , onError
            );
        }
        /// <summary>
        /// Sends the same fields as StartAreaPresentation in a ContinueAreaPresentation request.
        /// </summary>
        public void ContinueAreaPresentation(
            IntPtr hWnd
            , int nLeftTopX
            , int nLeftTopY
            , int nAreaWidth
            , int nAreaHeight
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequest(
                new OutgoingPresentationMethods.ContinueAreaPresentation()
                {
                    CallID = Owner.CallID,
                    hWnd = hWnd,
                    nLeftTopX = nLeftTopX,
                    nLeftTopY = nLeftTopY,
                    nAreaWidth = nAreaWidth,
                    nAreaHeight = nAreaHeight,
                }
                , onSuccess
                , onError
            );
        }
    }
}
