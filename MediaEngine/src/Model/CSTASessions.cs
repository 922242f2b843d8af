namespace MediaEngine.Model
{
    using MediaEngine.RMEP;
	using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
	using Newtonsoft.Json;

    /// <summary>
    /// Handles incoming and outgoing CSTA sessions.
    /// </summary>
	public class CSTASessions : RmepObject
    {
        /// <summary>
        /// Live sessions keyed by CallID; duplicates throw in AddItem, so each CallID is held at
        /// most once until removed or cleared.
        /// </summary>
        private Dictionary<string, CSTASession> _CSTASessions;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CSTASessions(Endpoint owner)
        {
            this.Owner = owner;

            this._CSTASessions = new Dictionary<string, CSTASession>();
        }

        internal void OnCreated()
        {
        }

        internal void OnRemoved()
        {
            RemoveFromGlobalRegistries();
        }

        /// <summary>
        /// Returns the container object for this child object.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        public Endpoint Owner
        {
            internal set; get;
        }

        /// <summary>
        /// Returns the CSTASessions as a ReadOnlyDictionary.
        /// </summary>
        /// <returns>The CSTASessions map.</returns>
        public ReadOnlyDictionary<string, CSTASession> AsReadOnlyMap()
        {
            return new ReadOnlyDictionary<string,CSTASession>(this._CSTASessions);
        }

        /// <summary>
        /// Keyed by CallID, so the CallID must be set before this is called; Dictionary.Add throws
        /// ArgumentException if that CallID is already present and throws on a null CallID.
        /// </summary>
        internal void AddItem(CSTASession item)
        {
            // KEY
            var itemKey = item.CallID;
            this._CSTASessions.Add(itemKey, item);
        }

        internal CSTASession FindItem(string key)
        {
            // Throws KeyNotFoundException for an unknown key rather than returning null; callers
            // that may miss should use FindAndDeleteItem or check first.
            return this._CSTASessions[key];
        }

        /// <summary>
        /// Returns null when the key is absent, so a removal notification for a session never seen
        /// here is tolerated without throwing.
        /// </summary>
        internal CSTASession FindAndDeleteItem(string key)
        {
            CSTASession removedItem;
            if (!this._CSTASessions.TryGetValue(key, out removedItem))
            {
                return null;
            }
            this._CSTASessions.Remove(key);
            return removedItem;
        }

        [RmepOnDisconnectedHandler]
        internal void CleanupCSTASessionsOnDisconnected()
        {
            // Each session is told it is removed before the map is emptied, so class and global
            // registries do not keep entries for sessions lost with the connection.
            foreach (CSTASession thisValue in this._CSTASessions.Values)
            {
                thisValue.OnRemoved();
            }
            // Cleared after the loop, not inside it, because removing from a Dictionary while
            // enumerating its Values would throw.
            this._CSTASessions.Clear();
        }

        //     MEMBERS.

        /// <summary>
        /// Indicates whether this endpoint supports receiving CSTA sessions and their requests or not.
        /// </summary>
        public bool CSTAEnabled
        {
            internal set;
            get;
        }

        //     METHODS.

        /// <summary>
        /// Enables or disables CSTA support for this endpoint.
        /// </summary>
        /// <param name="CSTAEnable">True to enable CSTA support, false to disable CSTA support.</param>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void SetCSTASettings(Boolean CSTAEnable, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new CSTASessionsMethods.SetCSTASettings(); ;

            request.CSTAEnable = CSTAEnable;

            this.SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Creates a new CSTA session.
        /// </summary>
        /// <param name="CSTARemoteUrl">A string holding the CSTA Remote URL (e.g., sip:service@host:port)</param>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void CreateNewCSTASession(String CSTARemoteUrl, CreateNewCSTASessionSuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new CSTASessionsMethods.CreateNewCSTASession(); ;

            request.CSTARemoteUrl = CSTARemoteUrl;

            // The reply carries only a CallID; the session object itself is looked up in the
            // CSTASession class registry, which is filled when the creation notification is
            // handled.
            this.SendRequestGetResultInternal(request,
                        (sender, result) =>
                        {
                            // Can yield null if the reply arrives before the OnCSTASessionCreated
                            // notification has registered the session, and the handler receives
                            // that null.
                            var outval = CSTASession.FindInClassRegistry(((CSTASessionsMethods.CreateNewCSTASessionReply) result).CallID);

                            /* USER CODE: This is where the onSuccess handler is called */
                            if (onSuccess != null) onSuccess(this, outval);
                        },
                        onError);
        }

        /// <summary>
        /// Creates or get a CSTA session for the specified call. This is used when wanting to update 
        /// the state of an ongoing call (Alert, Connect, Hold, Retrieve, Transfer, Conference).
        /// One of its participants should have its Media Mode for incoming call control requests actively set as DVParticipantCallControlMediaModeCSTAOnly.
        /// Only one CSTA session can control a given call at a time.
        /// </summary>
        /// <param name="call">The Call object.</param>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void CreateCSTASessionForCall(Call call, CreateCSTASessionForCallSuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new CSTASessionsMethods.CreateCSTASessionForCall(); ;

            // A null call leaves call_CallID unset and the request is still sent, so the engine
            // decides how to reject it.
            if (call != null) 
            {
                request.call_CallID = call.CallID;
            }

            this.SendRequestGetResultInternal(request,
                        (sender, result) =>
                        {
                            // Same lookup as CreateNewCSTASession: null is passed to onSuccess if
                            // the session is not yet in the class registry.
                            var outval = CSTASession.FindInClassRegistry(((CSTASessionsMethods.CreateCSTASessionForCallReply) result).CallID);

                            /* USER CODE: This is where the onSuccess handler is called */
                            if (onSuccess != null) onSuccess(this, outval);
                        },
                        onError);
        }
        
        /// <summary>
        /// Removes all CSTA sessions that are in the TSREMOVE state. Used in catastrophic recovery scenarios
        /// to clean up the database of dangling but unusuable CSTA sessions.
        /// </summary>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void RemoveTerminatedCSTASessions(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new CSTASessionsMethods.RemoveTerminatedCSTASessions(); ;

            this.SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Success handler for the CreateNewCSTASession method.
        /// </summary>
        /// <param name="sender">The object invoking the event.</param>
        /// <param name="result">The result of the operation.</param>
        public delegate void CreateNewCSTASessionSuccessHandler(RmepObject sender, CSTASession result);
        
        /// <summary>
        /// Success handler for the CreateCSTASessionForCall method.
        /// </summary>
        /// <param name="sender">The object invoking the event.</param>
        /// <param name="result">The result of the operation.</param>
        public delegate void CreateCSTASessionForCallSuccessHandler(RmepObject sender, CSTASession result);

        //     EVENTS.

        /// <summary>
        /// OnCSTASessionCreated event handler.
        /// </summary>
        /// <param name="cstaSession">The CSTASession object created.</param>
        public delegate void OnCSTASessionCreatedHandler(CSTASession cstaSession);
        event OnCSTASessionCreatedHandler _onCSTASessionCreated;
        /// <summary>
        /// Event raised whenever a CSTA session is created (e.g., new remote CSTA session or a session is being created to control an existing call).
        /// </summary>
        /// <param name="cstaSession">The CSTASession object created.</param>
        public event OnCSTASessionCreatedHandler OnCSTASessionCreated 
        {
            add 
            {
                this._onCSTASessionCreated += value;
            }
            remove 
            {
                this._onCSTASessionCreated -= value;
            }
        }

        /// <summary>
        /// Invoked for engine notifications of this type; returning true reports the notification
        /// as handled.
        /// </summary>
        [RmepNotificationHandler(notificationType = typeof(CSTASessionsEvents.OnCSTASessionCreated))]
        internal bool OnCSTASessionCreatedInternalHandler(Object notification)
        {
            var payload = (CSTASessionsEvents.OnCSTASessionCreated)notification;

            // All state is copied from the payload before OnCreated so any registry keyed on
            // CallID sees the final key.
            var cstaSession = new CSTASession(this);
            cstaSession.CallID = payload.cstaSession.CallID;
            cstaSession.State = payload.cstaSession.State;
            cstaSession.ReasonCode = payload.cstaSession.ReasonCode;
            cstaSession.NextIncomingRequestID = payload.cstaSession.NextIncomingRequestID;
            cstaSession.NextIncomingRequest = payload.cstaSession.NextIncomingRequest;
            cstaSession.NextIncomingResponseID = payload.cstaSession.NextIncomingResponseID;
            cstaSession.NextIncomingResponseSIPResultCode = payload.cstaSession.NextIncomingResponseSIPResultCode;
            cstaSession.NextIncomingResponse = payload.cstaSession.NextIncomingResponse;
            cstaSession.FailedRequestID = payload.cstaSession.FailedRequestID;
            cstaSession.FailedRequest = payload.cstaSession.FailedRequest;
            cstaSession.FailedRequestSIPResultCode = payload.cstaSession.FailedRequestSIPResultCode;

            // Registers before AddItem; if AddItem then throws on a duplicate CallID, the session
            // stays registered but not in this map and no event is raised.
            cstaSession.OnCreated();
            this.AddItem(cstaSession);

            // Raised only after the session is in the map, so handlers can find it through
            // AsReadOnlyMap.
            if (this._onCSTASessionCreated != null)
            {
                this._onCSTASessionCreated(cstaSession);
            }
            return true;
        }
        /// <summary>
        /// OnCSTASessionRemoved event handler.
        /// </summary>
        /// <param name="cstaSession">The CSTASession object removed.</param>
        public delegate void OnCSTASessionRemovedHandler(CSTASession cstaSession);
        event OnCSTASessionRemovedHandler _onCSTASessionRemoved;
        /// <summary>
        /// Event raised whenever a CSTA session is removed (e.g., remote CSTA session is removed or a session no longer needs to control an existing call).
        /// </summary>
        /// <param name="cstaSession">The CSTASession object removed.</param>
        public event OnCSTASessionRemovedHandler OnCSTASessionRemoved 
        {
            add 
            {
                this._onCSTASessionRemoved += value;
            }
            remove 
            {
                this._onCSTASessionRemoved -= value;
            }
        }

        [RmepNotificationHandler(notificationType = typeof(CSTASessionsEvents.OnCSTASessionRemoved))]
        internal bool OnCSTASessionRemovedInternalHandler(Object notification)
        {
            var payload = (CSTASessionsEvents.OnCSTASessionRemoved)notification;

            var callID = payload.cstaSession_CallID;
            // A CallID unknown here gives null, and that null is still passed to
            // OnCSTASessionRemoved subscribers.
            var cstaSession = this.FindAndDeleteItem(callID);

            if (cstaSession != null)
            {
                // Registry cleanup runs before subscribers are notified, so handlers cannot look
                // the session up again by CallID.
                cstaSession.OnRemoved();
            }

            if (this._onCSTASessionRemoved != null)
            {
                this._onCSTASessionRemoved(cstaSession);
            }

            return true;
        }
    }
}
