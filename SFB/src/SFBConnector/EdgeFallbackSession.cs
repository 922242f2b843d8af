/*
 * Runs a probe call on the media engine to learn whether the local offer carries a relay ICE
 * candidate, and asks the client to connect to its fallback when it does not. CreateNewCall
 * subscribes to the endpoint's OnCallCreated event and requests a call with fixed arguments.
 * OnCallCreated hooks the call's state event and prepares an offer, and OnCallState inspects the
 * offer once it is ready. cleanup then removes the call and picks which removal handler finishes
 * the session. Every ending sets finished and calls client.updateBlockCalls(false), and the
 * finalizer does the same if no ending ran.
 */
using MediaEngine;
using MediaEngine.Logging;
using MediaEngine.Model;
using MediaEngine.RMEP;
using System.Linq;

namespace SFBConnector
{
    public class EdgeFallbackSession
    {
        private static Logger logger = new Logger(typeof(EdgeFallbackSession), null);

        private readonly RmepClient client;

        private readonly MediaPlatformExImpl mediaPlatform;

        /// <summary>
        /// Volatile because the finalizer reads it on the garbage collector's finalizer thread,
        /// while the completion paths write it from engine callbacks.
        /// </summary>
        private volatile bool finished;

        /// <summary>
        /// Only stores its arguments; nothing starts until CreateNewCall.
        /// </summary>
        public EdgeFallbackSession(RmepClient client, MediaPlatformExImpl mediaPlatform)
        {
            logger.MethodEnter();

            this.client = client;
            this.mediaPlatform = mediaPlatform;
        }

        public void CreateNewCall()
        {
            logger.MethodEnter();
            // The handler is attached before the call is requested so the creation event cannot be
            // missed.
            MediaPlatformExImpl.mediaEngine.Endpoint.MediaCalls.OnCallCreated += OnCallCreated;
            MediaPlatformExImpl.mediaEngine.Endpoint.MediaCalls.CreateNewCall("741852", "127.0.0.1", "127.0.0.1", null, delegate (RmepObject sender, RmepError error, object errorInfo)
            {
                // No call object exists yet, so cleanup takes its no-call branch and finishes at
                // once.
                logger.Error("CreateNewCall::OnError - " + error.ToString());
                cleanup();
            });
        }

        private void OnCallCreated(MediaEngine.Model.MediaCall call)
        {
            logger.MethodEnter();
            // The state handler is attached before PrepareOffer so the OfferReady notification
            // reaches OnCallState.
            call.OnCallState += OnCallState;
            // Unsubscribing here lets only the first created call start the probe; later calls on
            // the endpoint are ignored.
            MediaPlatformExImpl.mediaEngine.Endpoint.MediaCalls.OnCallCreated -= OnCallCreated;
            call.PrepareOffer(null, delegate (RmepObject sender, RmepError error, object errorInfo)
            {
                logger.Error("PrepareOffer::OnError - " + error.ToString());
                cleanup(call);
            });
        }

        private void OnCallState(MediaEngine.Model.MediaCall call, DVMediaCallOfferAnswerState OfferAnswerState)
        {
            logger.MethodEnter();

            // Only the offer state decides the result; idle, answer, failed and invalid states end
            // the test without fallback.
            switch (OfferAnswerState)
            {
                case DVMediaCallOfferAnswerState.DVMCOAS_OfferReady:
                    // With a relay candidate the call is removed plainly; without one, cleanup
                    // gets the fallback handler so ConnectToFallback runs only after the engine
                    // reports the call removed. States named in neither case list leave the call
                    // untouched.
                    if (IsRelayCandidate(call.CurrentOffer))
                    {
                        logger.Debug("Edge Server reachable");
                        cleanup(call);
                    }
                    else
                    {
                        logger.Debug("Edge Server not reachable");
                        cleanup(call, OnTestCallRemovedWithFallback);
                    }
                    break;
                case DVMediaCallOfferAnswerState.DVMCOAS_Idle:
                case DVMediaCallOfferAnswerState.DVMCOAS_Failed:
                case DVMediaCallOfferAnswerState.DVMCOAS_FinalAnswerReady:
                case DVMediaCallOfferAnswerState.DVMCOAS_Invalid:
                    logger.Error("Unexpected offer answer state of " + OfferAnswerState);
                    cleanup(call);
                    break;
            }
        }

        private void cleanup(MediaEngine.Model.MediaCall call = null, MediaEngine.Model.MediaCalls.OnCallRemovedHandler optionalCallRemovedHandler = null)
        {
            logger.MethodEnter();
            // Unsubscribed again because cleanup can be reached from CreateNewCall's error
            // callback before OnCallCreated ever ran.
            MediaPlatformExImpl.mediaEngine.Endpoint.MediaCalls.OnCallCreated -= OnCallCreated;
            if (call != null)
            {
                MediaEngine.Model.MediaCalls.OnCallRemovedHandler callRemovedHandler = optionalCallRemovedHandler ?? new MediaEngine.Model.MediaCalls.OnCallRemovedHandler(OnTestCallRemoved);

                // Detached first so no further state change re-enters OnCallState while the call
                // is being removed.
                call.OnCallState -= OnCallState;
                // Subscribed before Remove so the removal event is not missed; the handler
                // defaults to OnTestCallRemoved.
                MediaPlatformExImpl.mediaEngine.Endpoint.MediaCalls.OnCallRemoved += callRemovedHandler;
                call.Remove(null, delegate (RmepObject sender, RmepError error, object errorInfo)
                {
                    logger.Error("Remove::OnError - " + error.ToString());
                    // When Remove fails, the session finishes here, so the fallback path is not
                    // taken even if it was requested.
                    finished = true;
                    client.updateBlockCalls(false);
                }
                );
            }
            else
            {
                finished = true;
                client.updateBlockCalls(false);
                logger.Debug("Finished Edge test call");
            }
        }

        /// <summary>
        /// Detaches itself so it runs once, and connects to the fallback before calls are
        /// unblocked. removedCall is not checked, so the first removal event after subscription
        /// completes the session.
        /// </summary>
        private void OnTestCallRemovedWithFallback(MediaEngine.Model.MediaCall removedCall)
        {
            MediaPlatformExImpl.mediaEngine.Endpoint.MediaCalls.OnCallRemoved -= OnTestCallRemovedWithFallback;
            client.ConnectToFallback();
            finished = true;
            client.updateBlockCalls(false);
            logger.Debug("Finished Edge test call");
        }

        private void OnTestCallRemoved(MediaEngine.Model.MediaCall removedCall)
        {
            MediaPlatformExImpl.mediaEngine.Endpoint.MediaCalls.OnCallRemoved -= OnTestCallRemoved;
            finished = true;
            client.updateBlockCalls(false);
            logger.Debug("Finished Edge test call");
        }

        /// <summary>
        /// Splits the SDP on '\n' and returns true if at least one line contains both "a=candidate"
        /// and "typ relay". For example, a line "a=candidate:1 1 UDP 100 ... typ relay ..." gives
        /// true, while host-only candidates give false. A trailing '\r' left by CRLF line endings
        /// does not affect the Contains checks.
        /// </summary>
        internal static bool IsRelayCandidate(string sdp)
        {
            logger.MethodEnter();
            return sdp.Split('\n').Select((s) => s).Where((s) => s.Contains("a=candidate") && s.Contains("typ relay")).Count() > 0;
        }

        /// <summary>
        /// Makes sure calls are unblocked even when the session is collected before any finishing
        /// path ran.
        /// </summary>
        ~EdgeFallbackSession()
        {
            if (!finished)
                client.updateBlockCalls(false);
        }
    }
}
