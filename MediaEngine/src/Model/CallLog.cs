using System.Collections.Generic;
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    /// <summary>
    /// The engine's log of past calls: queries, retention limits and purge.
    /// </summary>
    public class CallLog : RmepObject
    {
        public CallLog(Endpoint owner)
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

        public Endpoint Owner { get; internal set; }

        public delegate void QuerySuccessHandler(RmepObject sender, List<CallInfo> result);
        /// <summary>
        /// Returns the entries that pass the filter, in the given order.
        /// </summary>
        public void Query(DVCallLogFilter filter, DVCallLogSortOrder sortOrder, QuerySuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequestGetResultInternal(new CallLogMethods.Query { filter = filter, sortOrder = sortOrder }, (sender, reply) =>
            {
                var result = ((CallLogMethods.QueryReply)reply).Query;
                if (onSuccess != null)
                    onSuccess(this, result);
            }, onError);
        }

        /// <summary>
        /// Sets the retention limits; a null limit is left as the engine has it.
        /// </summary>
        public void Set(int? maxEntries = null, int? maxAge = null, SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequest(new CallLogMethods.Set { maxEntries = maxEntries, maxAge = maxAge }, onSuccess, onError);
        }

        public void Purge(SuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequest(new CallLogMethods.Purge(), onSuccess, onError);
        }
    }
}
