/*
 * Keeps an endpoint's Call objects in a map keyed by CallID and exposes the remote operations that
 * create calls. The OnCallCreated notification handler copies the notification's call fields into
 * a new Call, runs its OnCreated step, stores it in the map and raises OnCallCreated. The
 * OnCallRemoved handler takes the entry out of the map, runs its OnRemoved step and raises
 * OnCallRemoved. CreateNewCall and CreateNewCallEx send a request and, on success, look up the
 * resulting Call through Call's class registry by the CallID in the reply, not through this map.
 * On disconnect, OnRemoved is called on each held call and then the map is emptied.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MediaEngine.RMEP;
 
using MediaEngine.Model;
namespace MediaEngine.Model
{
    public class Calls : RmepObject
    {
        /// <summary>
        /// Filled by the created-notification handler through AddItem and emptied by the removal
        /// handler and the disconnect cleanup.
        /// </summary>
        private Dictionary<string, Call> _calls;
        public Calls(Endpoint owner)
        {
            Owner = owner;
            _calls = new Dictionary<string, Call>();
        }
        internal void OnCreated()
        {
        }
        internal void OnRemoved()
        {
            // Acts on this collection alone; the Call entries in the map are left as they are.
            RemoveFromGlobalRegistries();
        }
        
        public Endpoint Owner { get; internal set; }
        
        public ReadOnlyDictionary<string, Call> AsReadOnlyMap()
        {
            // Wraps the live map without copying it, so the view shows later adds and removes but
            // cannot be used to make them.
            return new ReadOnlyDictionary<string, Call>(_calls);
        }
        
        internal void AddItem(Call item)
        {
            string key = item.CallID;
            // Dictionary.Add throws ArgumentException if a call with the same CallID is already
            // stored, and ArgumentNullException if CallID is null.
            _calls.Add(key, item);
        }
        
        internal Call FindItem(string key)
        {
            // The indexer throws KeyNotFoundException for an unknown id.
            return _calls[key];
        }
        
        internal Call FindAndDeleteItem(string key)
        {
            Call result = null;
            // TryGetValue leaves result null for an unknown key, and Remove on that key does
            // nothing, so a missing id returns null instead of throwing.
            _calls.TryGetValue(key, out result);
            _calls.Remove(key);
            return result;
        }
        
        [RmepOnDisconnectedHandler]
        internal void CleanupCallsOnDisconnected()
        {
            // Each call has its OnRemoved step run before the map is cleared, so every object held
            // at disconnect goes through it here.
            foreach (var item in _calls.Values)
            {
                item.OnRemoved();
            }
            _calls.Clear();
        }
        
        public bool IsNewCallAllowed { get; internal set; }
        public DVNewCallAllowedReasonCode ReasonCode { get; internal set; }
        
        // calls methods
        public void CreateNewCall(
            string RemoteURL, 
            string remoteDisplayName = null, 
            CreateNewCallSuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            // No CallID is set in the request; the id arrives in CreateNewCallReply.
            var args = new CallsMethods.CreateNewCall();
            args.RemoteURL = RemoteURL;
            args.remoteDisplayName = remoteDisplayName;
            // send the request
            SendRequestGetResultInternal(
                args,
                (sender, reply) => // on success
                {
                    // get the new CallID from the reply and lookup that result via class registry
                    Call result = Call.FindInClassRegistry(((CallsMethods.CreateNewCallReply)reply).CallID);
                    // call back to the user function if one is given
                    if (onSuccess != null)
                    {
                        // The sender passed on is this collection, not the lambda's sender
                        // argument.
                        onSuccess(this, result);
                    }
                },
                onError);
        }
        public delegate void CreateNewCallSuccessHandler(RmepObject sender, Call result);
        
        
        public void CreateNewCallEx(
            string CallID, 
            string RemoteURL, 
            string remoteDisplayName = null, 
            string remoteContact = null, 
            CreateNewCallExSuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            // Unlike CreateNewCall, the caller supplies the CallID and an optional remote contact,
            // yet the success path still takes the id from CreateNewCallExReply rather than
            // reusing the argument.
            var args = new CallsMethods.CreateNewCallEx();
            args.CallID = CallID;
            args.RemoteURL = RemoteURL;
            args.remoteDisplayName = remoteDisplayName;
            args.remoteContact = remoteContact;
            // send the request
            SendRequestGetResultInternal(
                args,
                (sender, reply) => // on success
                {
                    // get the new CallID from the reply and lookup that result via class registry
                    Call result = Call.FindInClassRegistry(((CallsMethods.CreateNewCallExReply)reply).CallID);
                    // call back to the user function if one is given
                    if (onSuccess != null)
                    {
                        onSuccess(this, result);
                    }
                },
                onError);
        }
        public delegate void CreateNewCallExSuccessHandler(RmepObject sender, Call result);
        
        
        public void RemoveTerminatedCalls(
            SuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            var args = new CallsMethods.RemoveTerminatedCalls();
            // The map is not changed here; entries leave it only when this class handles an
            // OnCallRemoved notification or a disconnect.
            SendRequest(args, onSuccess, onError);
        }
        
        // calls events
        public event OnCallCreatedHandler OnCallCreated;
        public delegate void OnCallCreatedHandler(Call call);
        
        [RmepNotificationHandler(notificationType=typeof(CallsEvents.OnCallCreated))]
        internal bool OnCallCreatedInternalHandler(object notification)
        {
            // The cast throws InvalidCastException if another notification type is passed in.
            var args = (CallsEvents.OnCallCreated)notification;
            // map the nested values up into our call object
            var newCall = new Call(this);
            // main properties first
            newCall.CallID = args.call.CallID;
            newCall.ConversationID = args.call.ConversationID;
            newCall.State = args.call.State;
            newCall.Mode = args.call.Mode;
            newCall.NextMode = args.call.NextMode;
            newCall.ReasonCode = args.call.ReasonCode;
            newCall.SIPResultCode = args.call.SIPResultCode;
            newCall.HasVideo = args.call.HasVideo;
            newCall.AudioMode = args.call.AudioMode;
            newCall.VideoMode = args.call.VideoMode;
            newCall.LyncEmergencyCall = args.call.LyncEmergencyCall;
            newCall.ParkOrbit = args.call.ParkOrbit;
            newCall.ParkRetriever = args.call.ParkRetriever;
            newCall.UseRemoteOffer = args.call.UseRemoteOffer;
            // allowed properties
            newCall.AllowAudio = args.call.AllowAudio;
            newCall.AllowVideo = args.call.AllowVideo;
            newCall.ReceiveAudio = args.call.ReceiveAudio;
            newCall.ReceiveVideo = args.call.ReceiveVideo;
            newCall.UseDynamicBandwidth = args.call.UseDynamicBandwidth;
            newCall.AllowedAudioMode = args.call.AllowedAudioMode;
            newCall.AllowedVideoMode = args.call.AllowedVideoMode;
            // bitrate properties
            newCall.MaximumReceiveBitrate = args.call.MaximumReceiveBitrate;
            newCall.PreferredReceiveBitrate = args.call.PreferredReceiveBitrate;
            newCall.MaximumTransmitBitrate = args.call.MaximumTransmitBitrate;
            newCall.MinimumTransmitBitrate = args.call.MinimumTransmitBitrate;
            newCall.NegotiatedTransmitBitrate = args.call.NegotiatedTransmitBitrate;
            newCall.NegotiatedReceiveBitrate = args.call.NegotiatedReceiveBitrate;
            // optional members
            newCall.TransferTargetURL = args.call.TransferTargetURL;
            newCall.TransferTargetDisplayName = args.call.TransferTargetDisplayName;
            newCall.IncomingVRCPMessage = args.call.IncomingVRCPMessage;
            newCall.VideoWindowHandle = args.call.VideoWindowHandle;
            newCall.NumberOfVideoStreams = args.call.NumberOfVideoStreams;
            
            // AddItem keys the map by CallID, so the id must be assigned first; OnCreated runs
            // before the call is stored and before any subscriber sees it.
            newCall.OnCreated();
            AddItem(newCall);
            
            if (OnCallCreated != null)
            {
                // Subscribers receive a Call that is already in the map, so AsReadOnlyMap includes
                // it during the callback.
                OnCallCreated(newCall);
            }
            return true;
        }
        
        public event OnCallRemovedHandler OnCallRemoved;
        public delegate void OnCallRemovedHandler(Call call);
        
        [RmepNotificationHandler(notificationType=typeof(CallsEvents.OnCallRemoved))]
        internal bool OnCallRemovedInternalHandler(object notification)
        {
            var args = (CallsEvents.OnCallRemoved)notification;
            // remove the object and get a reference to it
            string key = args.call_CallID;
            // An id that is not in the map yields null, and the OnRemoved step is skipped.
            Call existingObj = FindAndDeleteItem(key);
            // update state to removed
            if (existingObj != null)
            {
                existingObj.OnRemoved();
            }
            if (OnCallRemoved != null)
            {
                // The event fires even when no call was found, and in that case subscribers
                // receive null.
                OnCallRemoved(existingObj);
            }
            return true;
        }
    }
}
