/*
 * Serialization binder that maps three fixed type names to the streaming metadata, frame and
 * end-of-stream classes. It ignores the assembly name and returns null for any other name.
 */
using MediaEngine.Model.MediaSourceMethods;
using System;
using System.Runtime.Serialization;

namespace MediaEngine.Model
{
    public class MediaSourceStreamingBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == "streamMetadata")
            {
                return typeof(StreamingMetadata);
            }
            if (typeName == "frameData")
            {
                return typeof(StreamingFrame);
            }
            if (typeName == "endOfStream")
            {
                return typeof(StreamingEnd);
            }
            // The comparisons are exact and case-sensitive, so "FrameData" or any unlisted name
            // also ends here as null.
            return null;
        }
    }
}
