namespace MediaEngine.RMEP
{
    /// <summary>
    /// Represents an RMEP request to be sent to MediaEngine (Server).
    /// </summary>
    public class RmepRequest : RmepMessage
    {
        #region RmepRequest Creation

        /// <summary>
        /// The message ID comes from the payload's RmepPayloadAttribute.request, so constructing
        /// with a type that is not request-capable throws RmepMessageFormatException.
        /// </summary>
        public RmepRequest(int CSeq, object Payload)
            : base(RmepMessageType.REQUEST, CSeq, GetRequestId(Payload), Payload)
        {
        }

        #endregion
    }
}
