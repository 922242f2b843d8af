namespace MediaEngine.Model
{
    using MediaEngine.RMEP;
	using System;
    using System.Collections.Generic;
	using Newtonsoft.Json;

    /// <summary>
    /// Represents a call participant.
    /// </summary>
	public class Participant : RmepObject
    {
        /// <summary>
        /// Static, so shared by every Participants collection in the process and keyed only by URI;
        /// two conferences holding the same URI overwrite each other's entry.
        /// </summary>
        private static Dictionary<string, Participant> _registry = new Dictionary<string, Participant>();


        public Participant(Participants owner)
        {
            this.Owner = owner;
        }

        internal void OnCreated()
        {
            // Keyed by URI, so URI must be set before OnCreated; a null URI makes the indexer
            // throw.
            AddToClassRegistry();
        }

        internal void OnRemoved()
        {
            RemoveFromClassRegistry();
            RemoveFromGlobalRegistries();
        }

        private void AddToClassRegistry()
        {
            var key = this.URI;
            // Indexer assignment, not Add, so an existing entry for the same URI is replaced
            // instead of throwing.
            _registry[key] = this;
        }

        private void RemoveFromClassRegistry()
        {
            var key = this.URI;
            // Removes by the current URI; if the entry was replaced by another participant with
            // the same URI, that other participant is the one removed.
            _registry.Remove(key);
        }

        internal static Participant FindInClassRegistry(string key)
        {
            // Unknown URIs yield null rather than KeyNotFoundException.
            if (!_registry.ContainsKey(key))
            {
                return null;
            }
            return _registry[key];
        }

        /// <summary>
        /// Returns the container object for this child object.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        public Participants Owner
        {
            internal set; get;
        }

		//     PROPERTIES.

        /// <summary>
        /// Unique identifier for the participant.
        /// </summary>
        public String URI
        {
            internal set;
            get;
        }

        /// <summary>
        /// Display string for the participant.
        /// </summary>
        public String DisplayName
        {
            internal set;
            get;
        }

        /// <summary>
        /// Indicates whether the participant is the local user or not.
        /// </summary>
        public Boolean IsSelf
        {
            internal set;
            get;
        }

        /// <summary>
        /// Current participant state.
        /// </summary>
        public DVParticipantState State
        {
            internal set;
            get;
        }

        /// <summary>
        /// The current media state of the participant.
        /// </summary>
        public DVParticipantMediaState MediaState
        {
            internal set;
            get;
        }

        /// <summary>
        /// The participant's media mode.
        /// </summary>
        public DVParticipantMediaMode MediaMode
        {
            internal set;
            get;
        }

        /// <summary>
        /// Indicates the reason for the participant's current state.
        /// </summary>
        public DVParticipantReasonCode ReasonCode
        {
            internal set;
            get;
        }

        /// <summary>
        /// SIP result code providing the reason for the this participant's failure, if applicable.
        /// </summary>
        public int SIPResultCode
        {
            internal set;
            get;
        }

        /// <summary>
        /// Returns the set of actions (DVAllowedParticipantAction) allowed on this participant.
        /// </summary>
        public int AllowedActions
        {
            // Holds DVAllowedParticipantAction values as a raw int.
            internal set;
            get;
        }

        /// <summary>
        /// Audio media source identifier.
        /// </summary>
        public Int32 AudioMediaSourceID
        {
            internal set;
            get;
        }

        /// <summary>
        /// Video media source identifier.
        /// </summary>
        public Int32 VideoMediaSourceID
        {
            internal set;
            get;
        }

        //     METHODS.

        /// <summary>
        /// Places the participant on hold.
        /// </summary>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void Hold(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new ParticipantMethods.Hold(); ;

            // Every participant request is addressed by URI alone, so the engine resolves the
            // participant from this value.
            request.URI = this.URI;

            this.SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Resumes the participant.
        /// </summary>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void Resume(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new ParticipantMethods.Resume(); ;

            request.URI = this.URI;

            this.SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Ends the participant's call.
        /// </summary>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void Hangup(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new ParticipantMethods.Hangup(); ;

            request.URI = this.URI;

            this.SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Mutes the participant.
        /// </summary>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void Mute(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new ParticipantMethods.Mute(); ;

            request.URI = this.URI;

            this.SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Unmutes the participant.
        /// </summary>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void Unmute(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new ParticipantMethods.Unmute(); ;

            request.URI = this.URI;

            this.SendRequest(request, onSuccess, onError);
        }

        /// <summary>
        /// Removes the participant from the conference call.
        /// </summary>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void Remove(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            var request = new ParticipantMethods.Remove(); ;

            request.URI = this.URI;

            this.SendRequest(request, onSuccess, onError);
        }
        
        /// <summary>
        /// Checks whether a given action is allowed on this participant or not.
        /// </summary>
        /// <param name="ac">Action to check whether it is allowed or not.</param>
        /// <param name="onSuccess">Success handler for this method (optional).</param>
        /// <param name="onError">Error handler for this method (optional).</param>
        public void IsActionAllowed(DVAllowedParticipantAction ac, IsActionAllowedSuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // The check is made by the engine, not against the local AllowedActions value.
            var request = new ParticipantMethods.IsActionAllowed(); ;

            request.URI = this.URI;
            request.ac = ac;

            this.SendRequestGetResultInternal(request,
                        (sender, result) =>
                        {
                            // Only the Boolean from the reply reaches onSuccess.
                            var outval = ((ParticipantMethods.IsActionAllowedReply) result).IsActionAllowed;

                            /* USER CODE: This is where the onSuccess handler is called */
                            if (onSuccess != null) onSuccess(this, outval);
                        },
                        onError);
        }

        /// <summary>
        /// Success handler for the IsActionAllowed method.
        /// </summary>
        /// <param name="sender">The object invoking the event.</param>
        /// <param name="result">The result of the operation.</param>
        public delegate void IsActionAllowedSuccessHandler(RmepObject sender, Boolean result);
    }
}
