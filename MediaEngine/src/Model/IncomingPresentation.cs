/*
 * Mirrors one presentation received during a call. A Call owner supplies the CallID that addresses
 * every request. Properties with internal setters hold state written from inside the assembly. The
 * two public methods turn caller actions into request objects and pass them to SendRequest with
 * optional success and error callbacks.
 */
using System;
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    public class IncomingPresentation : RmepObject
    {
        public
        IncomingPresentation(
            Call owner
        )
        {
            // Owner must be set before any request method runs, since each one reads Owner.CallID
            // and a null owner throws NullReferenceException.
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


        private IntPtr _videoWindowHandle;

        public IntPtr VideoWindowHandle
        {
            get { return _videoWindowHandle; }
            internal set { _videoWindowHandle = value; }
        }

        public void SetVideoWindowHandle(
            IntPtr value
            , SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            // The field is updated before the request is sent, so VideoWindowHandle reports the
            // new handle even if onError later fires.
            _videoWindowHandle = value;
            SendRequest(
                new IncomingPresentationMethods.SetVideoWindowHandle()
                {
                    CallID = Owner.CallID,
                    VideoWindowHandle = value,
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

        /// <summary>
        /// PresentationState and ReasonCode are not touched here; they change only through their
        /// internal setters.
        /// </summary>
        public void StopPresentation(
            SuccessHandler onSuccess = null
            , ErrorHandler onError = null
        )
        {
            SendRequest(
                new IncomingPresentationMethods.StopPresentation()
                {
                    CallID = Owner.CallID,
                }
                , onSuccess
                , onError
            );
        }
    }
}
