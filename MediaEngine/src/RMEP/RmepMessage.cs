namespace MediaEngine.RMEP
{
    #region Namespace Inclusions

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using Logging;
    using Model;
    using Newtonsoft.Json;

    #endregion

    /// <summary>
    /// Thrown when the received RMEP message does not conform to the expected RMEP
    /// wire format.
    /// </summary>
    public class RmepMessageFormatException : Exception
    {
        #region Constructor

        public RmepMessageFormatException(string message) : base(message)
        {
        }

        #endregion
    }

    /// <summary>
    /// Specifies the RMEP message IDs under which a payload described by a given type
    /// is sent or received as a request, reply, notification or fault.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class RmepPayloadAttribute : Attribute
    {
        #region Fields

        /// <summary>
        /// The message ID used when the type is sent or received as a REQUEST; null means the type
        /// cannot serve in that role.
        /// </summary>
        public string request;
        public string reply;
        public string notify;
        public string fault;
        #endregion
    }

    /// <summary>
    /// Represents an RMEP message received from the MediaEngine (Server) that contains a
    /// request (Invocation), a response (Reply or Fault), or a notification (Notify).
    /// Instances of this class are also used to compose messages that are intended to
    /// be sent to MediaEngine (Server) with methods implemented <see cref="RmepClient"/>.
    /// </summary>
    public class RmepMessage
    {

        #region Fields

        // Fields shared by all message types.

        /// <summary>
        /// Type of this RMEP message.
        /// </summary>
        public RmepMessageType Type { get; private set; }

        /// <summary>
        /// RMEP message ID.
        /// </summary>
        public string MessageId { get; private set; }

        /// <summary>
        /// The request CSeq is set to a value greater than or equal to 0 by the RMEP server.
        /// The value is echoed by the RMEP client in the response. The special case of CSeq=-1
        /// is expected in notifications indicating unsolicited notifications, e.g. key presses
        /// or alerts. There is no response to the unsolicited notifications.
        /// </summary>
        public int CSeq { get; private set; }

        #endregion

        #region Payload Information

        /// <summary>
        /// Reference to a payload formatted as a C# class instance. Can be null if there is no payload.
        /// <see cref="RmepMessage"/> requires all other messages to be annotated as C# classes because using
        /// classes allows the C# Library to leverage object initializers instead of using setters.
        /// </summary>
        public object Payload { get; private set; }

        #endregion

        #region RmepMessage Creation

        /// <summary>
        /// New message is created with the specified fields.
        /// </summary>
        /// <param name="Type">RMEP message type</param>
        /// <param name="CSeq">RMEP message CSeq</param>
        /// <param name="MessageId">RMEP message ID</param>
        /// <param name="Payload">RMEP message payload that can be null if the message has no payload</param>
        protected RmepMessage(RmepMessageType Type, int CSeq, string MessageId, object Payload)
        {
            this.Type = Type;
            this.MessageId = MessageId;
            this.CSeq = CSeq;
            this.Payload = Payload;
        }

        /// <summary>
        /// Builds an indented, field-by-field dump for logging. Only public fields are listed, so
        /// payloads that expose data through properties show up empty apart from dictionary
        /// entries.
        /// </summary>
        private static string DebugToString(object data, string prefix)
        {
            StringBuilder sb = new StringBuilder();
            string fieldprefix = prefix + "    ";
            foreach (FieldInfo info in data.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type fieldType = info.FieldType;
                var fieldContent = info.GetValue(data);
                if (fieldContent == null)
                    sb.Append(prefix).Append(info.Name).Append(" = <null>\n");
                else
                {
                    // Except for one in every LOG_CALL_INFO_FREQ CallInfo values, the content is
                    // replaced by a placeholder; the counter is shared and advanced with no
                    // locking.
                    if (fieldType == typeof(CallInfo))
                    {
                        if (LogCallInfoCounter++ % LOG_CALL_INFO_FREQ != 0)
                        {
                            sb.Append(prefix).Append(info.Name).Append(" = <call info data>\n");
                            continue;
                        }
                    }

                    bool isNullableType = Nullable.GetUnderlyingType(fieldType) != null;
                    bool isList = typeof(IList).IsAssignableFrom(fieldType);
                    // Nullable fields count as simple and are appended through ToString instead of
                    // being expanded.
                    bool isSimpleType = fieldType.IsPrimitive || fieldType.IsEnum ||
                        isNullableType || fieldType == typeof(string) || fieldType == typeof(DateTime) || fieldType == typeof(TimeSpan);

                    // Multi-line strings start on a new line and have each line indented under the
                    // field name.
                    if (fieldType == typeof(string) && (fieldContent as string).Contains('\n'))
                    {
                        fieldContent = ("\n" + (fieldContent as string)).Replace("\n", "\n" + fieldprefix);
                    }


                    if (isSimpleType)
                    {
                        sb.Append(prefix).Append(info.Name).Append(" = ").Append(fieldContent).Append("\n");
                    }
                    else if (isList)
                    {
                        IList listfield = (IList)fieldContent;
                        int index = 0;
                        foreach (object el in listfield)
                        {
                            sb.Append(prefix).Append(info.Name).Append("[").Append(index).Append("] = ");
                            if (el == null)
                            {
                                sb.Append("<null>");
                            }
                            else
                            {
                                object elem = el;
                                Type elemType = el.GetType();
                                // Unlike fields, nullable and TimeSpan elements are not treated as
                                // simple here, so they are expanded recursively.
                                bool isSimpleElem = elemType.IsPrimitive || elemType.IsEnum || elemType == typeof(string) ||
                                    elemType == typeof(DateTime);
                                if (elemType == typeof(string) && (elem as string).Contains('\n'))
                                {
                                    elem = ("\n" + (elem as string)).Replace("\n", "\n" + fieldprefix);
                                }
                                if (isSimpleElem)
                                {
                                    sb.Append(elem);
                                }
                                else
                                {
                                    sb.Append("\n").Append(DebugToString(elem, fieldprefix));
                                }
                            }
                            sb.Append("\n");
                            ++index;
                        }
                    }
                    else
                    {
                        sb.Append(prefix).Append(info.Name).Append(" = \n");
                        sb.Append(DebugToString(fieldContent, fieldprefix)).Append("\n");
                    }
                }
            }
            // Dictionary entries are printed as a nested key tree in addition to any public
            // fields.
            if (data is IDictionary)
            {
                Action<IDictionary, string> traverse = null;
                traverse = delegate(IDictionary dict, string indent) {
                    foreach (DictionaryEntry e in dict)
                    {
                        if (e.Value is IDictionary)
                        {
                            sb.Append(indent).Append(e.Key).Append("\n");
                            traverse(e.Value as IDictionary, indent + "    ");
                        }
                        else
                        {
                            sb.Append(indent).Append(e.Key).Append(" = ").Append(e.Value).Append("\n");
                        }
                    }
                };
                traverse(data as IDictionary, prefix);
            }
            return sb.ToString();
        }


        /// <summary>
        /// Returns header, optional payload and separator as separate chunks for the caller to
        /// write in order. For example, an 11-byte payload produces a header ending in
        /// "PayloadSize:11", then 11 UTF-8 bytes, then CRLFCRLF.
        /// </summary>
        public byte[][] ToWireFormat(bool quoteJsonNames)
        {
            // format the message payload into JSON
            string payloadJson, payloadDebug;
            byte[] PayloadBytes;
            if (Payload != null)
            {
                JsonSerializer serializer = new JsonSerializer();
                StringWriter writer = new StringWriter();
                using (JsonTextWriter jsonWriter = new JsonTextWriter(writer))
                {
                    // When false, names are written without quotes, which the receiver must
                    // accept.
                    jsonWriter.QuoteName = quoteJsonNames;
                    jsonWriter.Formatting = Newtonsoft.Json.Formatting.Indented;
                    serializer.Serialize(jsonWriter, Payload);
                }
                payloadJson = writer.ToString();
                // PayloadSize counts UTF-8 bytes, not chars, so non-ASCII text yields a size
                // larger than the string length.
                PayloadBytes = Encoding.UTF8.GetBytes(payloadJson);
                payloadDebug = DebugToString(Payload, "    ");
            }
            else
            {
                payloadJson = "";
                PayloadBytes = null;
                payloadDebug = "";
            }

            // The header ends in " \r\n". The parser splits on space, CR and LF and drops empty
            // tokens, so the trailing space is harmless.
            string header = Type.ToString() + " " + MsgIdPrefix + MessageId + " " +
                CSeqPrefix + CSeq + " " + PayloadSizePrefix + (PayloadBytes != null ? PayloadBytes.Length : 0) + " " +
                ContentType + " \r\n";

            byte[] HeaderBytes = Encoding.UTF8.GetBytes(header);
            // High-rate message IDs are kept out of the outgoing debug log.
            if(false == isVerbose(MessageId))
                loggerOut.Debug("RMEP --> " + header + payloadDebug);

            // With no payload, PayloadSize is 0 and the separator follows the header directly.
            if (PayloadBytes == null)
                return new byte[][] { HeaderBytes, wireSeparator };

            return new byte[][] { HeaderBytes, PayloadBytes, wireSeparator};
        }

        #endregion

        #region Request Composing and Sending

        /// <summary>
        /// Use reflection to get a request payload attribute and return the message ID.
        /// </summary>
        protected static string GetRequestId(object payload)
        {
            // Only the first RmepPayloadAttribute is considered; it must name a request ID, or
            // this throws.
            foreach (Attribute attr in Attribute.GetCustomAttributes(payload.GetType()))
            {
                // See if the payload can be sent as a result of a request.
                if (attr is RmepPayloadAttribute)
                {
                    RmepPayloadAttribute payloadAttr = (RmepPayloadAttribute)attr;
                    if (payloadAttr.request != null)
                    {

                        return payloadAttr.request; 
                    }
                    else
                    {
                        throw new RmepMessageFormatException(payload.GetType().Name + " cannot be sent as an RMEP request");
                    }
                }
            }
            throw new RmepMessageFormatException(payload.GetType().Name + " is not annotated as RMEP payload");
        }

        /// <summary>
        /// Registers RMEP payload class by adding it to the payload registery and making it available
        /// for later deserialization.
        /// </summary>
        /// <param name="type">Type that corresponds to the RMEP payload class.</param>
        internal static void RegisterPayload(Type type)
        {
            // See if the payload can be sent as a result of a request.
            foreach (Attribute attr in Attribute.GetCustomAttributes(type))
            {
                if (attr is RmepPayloadAttribute)
                {
                    RmepPayloadAttribute payloadAttr = (RmepPayloadAttribute)attr;
                    if (payloadAttr.request != null)
                    {
                        payloadRegistry[RmepMessageType.REQUEST][payloadAttr.request] = type;
                    }
                    if (payloadAttr.reply != null)
                    {
                        payloadRegistry[RmepMessageType.REPLY][payloadAttr.reply] = type;
                    }
                    if (payloadAttr.notify != null)
                    {
                        payloadRegistry[RmepMessageType.NOTIFY][payloadAttr.notify] = type;
                    }
                    if (payloadAttr.fault != null)
                    {
                        payloadRegistry[RmepMessageType.FAULT][payloadAttr.fault] = type;
                    }
                    // Stops at the first RmepPayloadAttribute found, so any further ones on the
                    // type are ignored.
                    return;
                }
            }
            throw new RmepMessageFormatException(type.Name + " is not annotated as RMEP payload");
        }

        /// <summary>
        /// Static constructor initializes some registries for supported RMEP messages.
        /// </summary>
        static RmepMessage()
        {
            // register all payloads specific to the RMEP services of MENG referenced by this C# library
            Model.SystemMessageTypes.Register();
            // Both model registrations run before any static member of RmepMessage is first used,
            // so parsing always sees a filled registry.
            Model.GeneratedMessageTypes.Register();
        }

        #endregion

        #region Incoming Data Parsing

        /// <summary>
        /// Parse the RMEP message type based on its text representation.
        /// </summary>
        private static RmepMessageType TypeFromString(string value)
        {
            try
            {
                // Enum.Parse is case-sensitive here, and numeric strings also parse, so a token
                // such as "3" becomes a message type.
                return (RmepMessageType)Enum.Parse(typeof(RmepMessageType), value);
            }
            catch (ArgumentException)
            {
                throw new RmepMessageFormatException("Invalid message type: " + value);
            }
        }

        /// <summary>
        /// Count total number of bytes in the incoming stream
        /// </summary>
        /// <param name="incomingData">the incoming stream</param>
        /// <returns>total number of bytes in all byte arrays in the stream</returns>
        private static int CountBytes(List<byte[]> incomingData)
        {
            int totalBytes = 0;
            foreach (byte[] data in incomingData)
                totalBytes += data.Length;
            return totalBytes;
        }

        /// <summary>
        /// Counts leading CR and/or LF bytes in the incoming data stream.
        /// </summary>
        private static int CountLeadingCRLF(List<byte[]> incomingData)
        {
            int leadingCRLF = 0;
            // Counts across chunk boundaries and stops at the first byte that is neither CR nor
            // LF.
            foreach (byte[] data in incomingData)
                foreach (byte b in data)
                    if (b == 13 || b == 10)
                        ++leadingCRLF;
                    else
                        return leadingCRLF;
            return leadingCRLF;
        }

        /// <summary>
        /// Removes given number of bytes from the start of the stream.
        /// </summary>
        private static void RemoveLeadingBytes(List<byte[]> incomingData, int removeCount)
        {
            while (incomingData.Count > 0 && removeCount > 0)
            {
                byte[] data = incomingData[0];
                // A chunk fully covered by the count is dropped whole; a partial one is replaced
                // by a copy of its tail.
                if (removeCount >= data.Length)
                {
                    incomingData.RemoveAt(0);
                    removeCount -= data.Length;
                }
                else
                {
                    byte[] data2 = new byte[data.Length - removeCount];
                    Buffer.BlockCopy(data, removeCount, data2, 0, data2.Length);
                    incomingData[0] = data2;
                    removeCount = 0;
                }
            }
        }

        /// <summary>
        /// Finds the end of the first line in the incoming data by locating
        /// a CR byte followed by an LF byte.
        /// </summary>
        /// <param name="incomingData">the incoming data</param>
        /// <returns>number of bytes to include including the CR and LF bytes or -1 if not enough bytes</returns>
        private static int ScanThroughFirstCRLF(List<byte[]> incomingData)
        {
            int scanIndex = 0;
            bool foundCR = false;
            foreach (byte[] data in incomingData)
                foreach (byte c in data)
                {
                    // Check for CR
                    ++scanIndex;
                    // A second CR keeps foundCR set, so "\r\r\n" still ends the line at the LF.
                    if (c == 13)
                    {
                        foundCR = true;
                        continue;
                    }

                    // Check for LF
                    if (c == 10 && foundCR)
                        return scanIndex;
                    foundCR = false;
                }
            // Returns -1 when no CRLF has arrived yet, so the caller waits for more data.
            return -1;
        }

        /// <summary>
        /// Decodes the first decodeLen bytes in the incoming data into a UTF-8 string.
        /// </summary>
        private static string DecodeChars(List<byte[]> incomingData, int decodeLen)
        {
            // create a decoder
            Decoder decoder = UTF8Encoding.UTF8.GetDecoder();

            // figure out how much space we need to convert the first first bytes into chars
            int charCount = 0;
            int remainingBytes = decodeLen;
            for (int i = 0; i < incomingData.Count; i++)
            {
                byte[] data = incomingData[i];
                // The count is exact only when decodeLen lies within the available chunks;
                // otherwise fewer chars are produced than allocated.
                if (remainingBytes <= data.Length)
                {
                    charCount += decoder.GetCharCount(data, 0, remainingBytes, true);
                    break;
                }
                else
                {
                    charCount += decoder.GetCharCount(data, 0, data.Length, false);
                    remainingBytes -= data.Length;
                }
            }

            // convert the first bytes into chars
            char[] chars = new char[charCount];
            charCount = 0;
            for (int i = 0; i < incomingData.Count; i++)
            {
                byte[] data = incomingData[i];
                // A multi-byte sequence split across chunks is carried over by the decoder between
                // calls, because flush is false until the last chunk.
                if (decodeLen <= data.Length)
                {
                    decoder.GetChars(data, 0, decodeLen, chars, charCount, true);
                    break;
                }
                else
                {
                    charCount += decoder.GetChars(data, 0, data.Length, chars, charCount, false);
                    decodeLen -= data.Length;
                }
            }
            return new string(chars);
        }

        /// <summary>
        /// Parses next available incoming message from a stream. Handles RMEP message framing, extracts message 
        /// type, message id, and cseq. Uses reflection to find out the type of the payload and tries to 
        /// instantiate and populates a correct type with a message payload.
        /// </summary>
        /// <param name="incomingData">the incoming stream</param>
        /// <param name="messageType">out param - RMEP message type</param>
        /// <param name="cseq">out param - cseq, -1 for NOTIFY</param>
        /// <param name="payload">out param - RMEP payload or null if we could not identify it</param>
        /// <returns>true if the incoming stream contained a message, false if the stream is empty or does
        /// not contain the entire message.</returns>
        internal static bool ParseIncomingData(List<byte[]> incomingData, out RmepMessageType messageType,
            out int cseq, out object payload)
        {
            // Outputs get defaults first, so every false return leaves UNDEFINED, -1 and null.
            messageType = RmepMessageType.UNDEFINED;
            cseq = -1;
            payload = null;

            string msgId = null;
            int payloadLen = 0;

            // Remove CRLFs that may be left over from the previous message
            int leadingCRLF = CountLeadingCRLF(incomingData);
            if (leadingCRLF > 0)
                RemoveLeadingBytes(incomingData, leadingCRLF);

            // scan through the message's header
            int messageHeaderLen = ScanThroughFirstCRLF(incomingData);
            if (messageHeaderLen < 0)
                return false;
            string messageHeader;
            try
            {
                //parse the message header
                messageHeader = DecodeChars(incomingData, messageHeaderLen);
                // Splitting also removes the header's own CRLF and any empty tokens.
                string[] messageHeaderTokens = messageHeader.Split(HeaderFieldSeparators, StringSplitOptions.RemoveEmptyEntries);
                bool expectMessageType = true;
                bool headerError = false;
                foreach (string token in messageHeaderTokens)
                {
                    if (expectMessageType)
                    {
                        // expect message type in the first token
                        try
                        {
                            messageType = TypeFromString(token);
                        }
                        catch (RmepMessageFormatException)
                        {
                            // some messages have custom message types passed in the first 
                            // token, skip them
                            loggerIn.Debug("Skipping unrecognized token " + token + " at the beginning of the message header");
                            // Leading unknown tokens are skipped until one parses as a message
                            // type; after that, unknown tokens are errors.
                            continue;
                        }
                        expectMessageType = false;
                    }
                    else if (token.StartsWith(MsgIdPrefix))
                        msgId = token.Substring(MsgIdPrefix.Length);
                    else if (token.StartsWith(CSeqPrefix))
                    {
                        try
                        {
                            cseq = int.Parse(token.Substring(CSeqPrefix.Length));
                        }
                        catch (Exception ex)
                        {
                            loggerIn.Error("Error parsing CSeq field", ex);
                            headerError = true;
                            break;
                        }
                    }
                    else if (token.StartsWith(PayloadSizePrefix))
                    {
                        try
                        {
                            payloadLen = int.Parse(token.Substring(PayloadSizePrefix.Length));
                        }
                        catch (Exception ex)
                        {
                            loggerIn.Error("Error parsing PayloadSize field", ex);
                            headerError = true;
                            break;
                        }
                        if (payloadLen < 0)
                        {
                            loggerIn.Error("Invalid PayloadSize field: " + token);
                            headerError = true;
                            break;
                        }
                    }
                    else if (!token.Equals(ContentType))
                    {
                        // unexpected header fields make the header invalid
                        loggerIn.Error("Unexpected RMEP message header field: " + token);
                        headerError = true;
                        break;
                    }
                }

                bool haveMessageType = messageType != RmepMessageType.UNDEFINED;
                bool haveMsgId = msgId != null;
                // A CSeq below 0 is accepted only for NOTIFY. For example, "REPLY MsgId:x" with no
                // CSeq keeps -1 and is rejected.
                bool haveCSeq = (messageType == RmepMessageType.NOTIFY && cseq < 0) || cseq >= 0;
                if (headerError || !haveMessageType || !haveMsgId || !haveCSeq)
                {
                    loggerIn.Error("RMEP message header is missing some information: " + messageHeader);
                    // A malformed header is dropped but false is still returned, so callers cannot
                    // tell "need more data" from "discarded"; calling again resumes with the
                    // following bytes.
                    RemoveLeadingBytes(incomingData, messageHeaderLen);
                    return false;
                }
            }
            catch (DecoderFallbackException ex)
            {
                loggerIn.Error("Error scanning RMEP message header", ex);
                RemoveLeadingBytes(incomingData, messageHeaderLen);
                return false;
            }

            // check if the remaining incoming data contains a full message
            if (CountBytes(incomingData) < (long)messageHeaderLen + payloadLen)
                return false;

            // get the registry that contains payload types for the current message type
            Dictionary<string, Type> currentRegistry = payloadRegistry[messageType];

            // find payload type corresponding to the message id
            Type payloadType = null;
            // An unknown message ID leaves payloadType null, so the payload is deserialized
            // untyped or an EmptyPayload is returned.
            if (currentRegistry.ContainsKey(msgId))
                payloadType = currentRegistry[msgId];

            // skip over the header in the incoming data
            RemoveLeadingBytes(incomingData, messageHeaderLen);

            // decode and parse the payload
            if (payloadLen > 0)
            {
                try
                {
                    // decode the payload
                    string payloadString = DecodeChars(incomingData, payloadLen);

                    // Missing members are logged and marked handled, so unknown JSON fields do not
                    // throw and the remaining fields are still filled.
                    payload = JsonConvert.DeserializeObject(payloadString, payloadType, new JsonSerializerSettings()
                    {
                        MissingMemberHandling = MissingMemberHandling.Error,
                        Error = delegate(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs error)
                        {
                            loggerIn.Error("Missing member: " + error.ErrorContext.Path);
                            error.ErrorContext.Handled = true;
                        }
                    });

                    // Log and compressed payloads and verbose IDs are not logged here, to keep
                    // high-volume traffic out of the incoming log.
                    if (payload is LogMessage == false &&
                        payload is CompressedMessage == false &&
                        false == isVerbose(msgId))
                        loggerIn.Debug("RMEP <-- " + messageHeader + (payloadType != null ? DebugToString(payload, "    ") : payloadString));

                    // skip over the payload in the incoming data
                    RemoveLeadingBytes(incomingData, payloadLen);
                    return true;
                }
                catch (DecoderFallbackException ex)
                {
                    loggerIn.Error("Error scanning RMEP message payload", ex);
                    // On a decode error the payload bytes are dropped, so the stream stays aligned
                    // to the next header.
                    RemoveLeadingBytes(incomingData, payloadLen);
                    return false;
                }
            }
            else
            {
                // log the message
                loggerIn.Debug("RMEP <-- " + messageHeader);

                // create an instance of the payload type or a generic <see cref="EmptyPayload"/>
                // if we didn't recognize the type of the message
                if (payloadType != null)
                    payload = Activator.CreateInstance(payloadType);
                else
                    payload = new EmptyPayload();
                return true;
            }
        }
        #endregion

        // Log only every n-th call info payload
        private const uint LOG_CALL_INFO_FREQ = 12;

        // counts call info payloads to skip all but every n-th one
        private static uint LogCallInfoCounter = 0;

        /// <summary>
        /// Separate "In" and "Out" loggers let each direction's traffic be filtered on its own.
        /// </summary>
        private static Logger loggerIn = new Logger(typeof(RmepMessage), "In");
        private static Logger loggerOut = new Logger(typeof(RmepMessage), "Out");
        private static string MsgIdPrefix = "MsgId:";
        private static string CSeqPrefix = "CSeq:";
        private static string PayloadSizePrefix = "PayloadSize:";
        private static string ContentType = "ContentType:application/json";
        private static byte[] wireSeparator = Encoding.UTF8.GetBytes("\r\n\r\n");
        /// <summary>
        /// Every message type key is created up front; parsing indexes with messageType directly,
        /// so only these four types can be looked up.
        /// </summary>
        private static Dictionary<RmepMessageType, Dictionary<string, Type>> payloadRegistry = new Dictionary<RmepMessageType, Dictionary<string, Type>>
        {
            { RmepMessageType.REQUEST, new Dictionary<string, Type>() },
            { RmepMessageType.REPLY, new Dictionary<string, Type>() },
            { RmepMessageType.NOTIFY, new Dictionary<string, Type>() },
            { RmepMessageType.FAULT, new Dictionary<string, Type>() }
        };
        private static char[] HeaderFieldSeparators = new char[] { ' ', '\r', '\n' };
		
		/// <summary>
		/// These message IDs are left out of the debug traffic logs in both directions.
		/// </summary>
		private static bool isVerbose(string messageID)
		{
			if (
					messageID== "IMediaSource_StreamingFrame" ||
					messageID == "IHIDControl_SetLCDText"
			)
				return true;
			return false;	
		}
    }
}
