/*
 * Forwards licence actions to the engine as RmepObject requests: activate or deactivate by key,
 * unlock by code, start a trial, pass a proxy host and port, and read the computer ID. No licence
 * state is stored in this class. ComputerID is the only call that returns a value; it goes through
 * SendRequestGetResultInternal and a cast of the reply.
 */
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    /// <summary>
    /// The engine's licence control. Every request only reports the engine's answer through the
    /// handlers; the check itself is made by the engine.
    /// </summary>
    public class Licensing : RmepObject
    {
        public Licensing(MediaEngineLibrary owner)
        {
            Owner = owner;
        }

        internal void OnCreated()
        {
        }

        internal void OnRemoved()
        {
            RemoveFromGlobalRegistries();
        }

        public MediaEngineLibrary Owner { get; internal set; }

        public void ActivateLicense(string key, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // The key string is sent unchanged and is not stored here; DeactivateLicense sends its
            // key the same way.
            SendRequest(new LicensingMethods.ActivateLicense { key = key }, onSuccess, onError);
        }

        public void DeactivateLicense(string key, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequest(new LicensingMethods.DeactivateLicense { key = key }, onSuccess, onError);
        }

        public void UnlockLicense(string unlockingCode, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequest(new LicensingMethods.UnlockLicense { unlockingCode = unlockingCode }, onSuccess, onError);
        }

        public void StartTrialPeriod(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequest(new LicensingMethods.StartTrialPeriod(), onSuccess, onError);
        }

        public void SetProxy(string host, int port, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            // The port is not range-checked here, so a value such as 0 or 70000 is sent as it is.
            SendRequest(new LicensingMethods.SetProxy { host = host, port = port }, onSuccess, onError);
        }

        public delegate void ComputerIDSuccessHandler(RmepObject sender, string result);
        public void ComputerID(ComputerIDSuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequestGetResultInternal(new LicensingMethods.ComputerID(), (sender, reply) =>
            {
                // The cast expects a ComputerIDReply; the ID string goes to onSuccess with this
                // object as its sender and is not stored.
                var result = ((LicensingMethods.ComputerIDReply)reply).ComputerID;
                if (onSuccess != null)
                    onSuccess(this, result);
            }, onError);
        }
    }
}
