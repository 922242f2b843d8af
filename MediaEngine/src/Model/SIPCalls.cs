/*
 * Keeps an endpoint's SIP calls in a map keyed by CallID, in the same way Calls does for Call
 * objects. The OnCallCreated notification builds a SIPCall from the notification's fields,
 * registers it in SIPCall's static registry through OnCreated, stores it here and raises
 * OnCallCreated. The OnCallRemoved notification reverses those steps. CreateNewCall sends a
 * request and resolves the CallID in the reply through that static registry. Its success callback
 * therefore gets null unless a SIPCall with that id is already registered, for example by the
 * created notification.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MediaEngine.RMEP;
using MediaEngine.Model;
namespace MediaEngine.Model
{
    public class SIPCalls : RmepObject
    {
        private Dictionary<string, SIPCall> _SIPCalls;
        public SIPCalls(Endpoint owner)
        {
            Owner = owner;
            _SIPCalls = new Dictionary<string, SIPCall>();
        }
        internal void OnCreated()
        {
        }
        internal void OnRemoved()
        {
            RemoveFromGlobalRegistries();
        }
        
        public Endpoint Owner { get; internal set; }
        
        public ReadOnlyDictionary<string, SIPCall> AsReadOnlyMap()
        {
            return new ReadOnlyDictionary<string, SIPCall>(_SIPCalls);
        }
        
        internal void AddItem(SIPCall item)
        {
            string key = item.CallID;
            // Add throws ArgumentException if the CallID is already stored.
            _SIPCalls.Add(key, item);
        }
        
        internal SIPCall FindItem(string key)
        {
            // Throws KeyNotFoundException for an unknown id.
            return _SIPCalls[key];
        }
        
        internal SIPCall FindAndDeleteItem(string key)
        {
            SIPCall result = null;
            // A missing id gives null and Remove does nothing.
            _SIPCalls.TryGetValue(key, out result);
            _SIPCalls.Remove(key);
            return result;
        }
        
        [RmepOnDisconnectedHandler]
        internal void CleanupSIPCallsOnDisconnected()
        {
            foreach (var item in _SIPCalls.Values)
            {
                // SIPCall.OnRemoved also drops each call from the static registry, so after a
                // disconnect FindInClassRegistry no longer finds them.
                item.OnRemoved();
            }
            _SIPCalls.Clear();
        }
        
        // sipCalls methods
        public void CreateNewCall(
            string remoteURI, 
            string remoteDisplayName = null, 
            string remoteContact = null, 
            CreateNewCallSuccessHandler onSuccess = null, 
            ErrorHandler onError = null)
        {
            var args = new SIPCallsMethods.CreateNewCall();
            // No CallID is sent; it comes back in CreateNewCallReply.
            args.remoteURI = remoteURI;
            args.remoteDisplayName = remoteDisplayName;
            args.remoteContact = remoteContact;
            // send the request
            SendRequestGetResultInternal(
                args,
                (sender, reply) => // on success
                {
                    // get the new CallID from the reply and lookup that result via class registry
                    SIPCall result = SIPCall.FindInClassRegistry(((SIPCallsMethods.CreateNewCallReply)reply).CallID);
                    // call back to the user function if one is given
                    if (onSuccess != null)
                    {
                        // Receives null when no SIPCall is registered under the reply's id.
                        onSuccess(this, result);
                    }
                },
                onError);
        }
        public delegate void CreateNewCallSuccessHandler(RmepObject sender, SIPCall result);
        
        // sipCalls events
        public event OnCallCreatedHandler OnCallCreated;
        public delegate void OnCallCreatedHandler(SIPCall call);
        
        [RmepNotificationHandler(notificationType=typeof(SIPCallsEvents.OnCallCreated))]
        internal bool OnCallCreatedInternalHandler(object notification)
        {
            var args = (SIPCallsEvents.OnCallCreated)notification;
            // map the nested values up into our call object
            var newCall = new SIPCall(this);
            // main properties first
            newCall.CallID = args.call.CallID;
            newCall.ConversationID = args.call.ConversationID;
            newCall.State = args.call.State;
            newCall.Mode = args.call.Mode;
            newCall.NextMode = args.call.NextMode;
            newCall.ReasonCode = args.call.ReasonCode;
            newCall.SIPResultCode = args.call.SIPResultCode;
            newCall.CurrentOffer = args.call.CurrentOffer;
            newCall.CurrentAnswer = args.call.CurrentAnswer;
            newCall.LyncEmergencyCall = args.call.LyncEmergencyCall;
            newCall.ParkOrbit = args.call.ParkOrbit;
            newCall.ParkRetriever = args.call.ParkRetriever;
            newCall.UseRemoteOffer = args.call.UseRemoteOffer;
            // optional members
            newCall.TransferTargetURL = args.call.TransferTargetURL;
            newCall.TransferTargetDisplayName = args.call.TransferTargetDisplayName;
            
            // CallID is already set, and OnCreated and AddItem both use it as their key. CallInfo
            // is not copied from the notification, so the new call keeps its constructor's empty
            // CallInfo until an OnCallState notification arrives.
            newCall.OnCreated();
            AddItem(newCall);
            
            if (OnCallCreated != null)
            {
                OnCallCreated(newCall);
            }
            return true;
        }
        
        public event OnCallRemovedHandler OnCallRemoved;
        public delegate void OnCallRemovedHandler(SIPCall call);
        
        [RmepNotificationHandler(notificationType=typeof(SIPCallsEvents.OnCallRemoved))]
        internal bool OnCallRemovedInternalHandler(object notification)
        {
            var args = (SIPCallsEvents.OnCallRemoved)notification;
            // remove the object and get a reference to it
            string key = args.call_CallID;
            // An unknown id gives null, OnRemoved is skipped, and OnCallRemoved is then raised
            // with null.
            SIPCall existingObj = FindAndDeleteItem(key);
            // update state to removed
            if (existingObj != null)
            {
                existingObj.OnRemoved();
            }
            if (OnCallRemoved != null)
            {
                OnCallRemoved(existingObj);
            }
            return true;
        }
    }
}
