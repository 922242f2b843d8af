using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SFB.MediaManagerEx;

namespace SFBConnector
{
    /// <summary>
    /// Implements the Media Collection. 
    /// Includes methods for adding and removing objects
    /// </summary>
    public class MediaCollectionExImpl : IMediaCollectionEx
    {


        /// <summary>
        /// Stays null until the first add, so every reader treats null as an empty collection.
        /// </summary>
        internal List<object> MediaObjects;
        /// <summary>
        /// Gets the number of items in the collection
        /// </summary>
        public int Count
        {
            get
            {
                if (MediaObjects == null)
                    return 0;
                // Returns 0 when nothing has ever been added.
                return MediaObjects.Count();
            }
        }
        /// <summary>
        /// Allows Collection Iteration by index
        /// </summary>
        /// <param name="Index">Index value</param>
        /// <returns>Media array object</returns>
        public object this[int Index]
        {
            get { 
                // Indexing is one-based: index 1 returns the first item, and 0, negatives or
                // values past Count return null instead of throwing.
                if (MediaObjects == null || Index <= 0 || Index > MediaObjects.Count())
                    return null;
                // Shifts the one-based index to the list's zero-based slot, so index 3 reads
                // element 2.
                return MediaObjects[Index-1]; }
        }
        public void AddToCollection(object item)
        {
            // Creates the list lazily on the first add; duplicates are kept.
            if (MediaObjects == null)
                MediaObjects = new List<object>();
            MediaObjects.Add(item);
        }

        public void RemoveFromCollection(object item)
        {
            // Removes only the first matching occurrence, and does nothing when the list is null
            // or lacks the item.
            if (MediaObjects != null && MediaObjects.Contains(item))
                MediaObjects.Remove(item);
        }

        /// <summary>
        /// Returns all MediaDevices with the matching 
        /// MediaDirection and MediaType 
        /// </summary>
        /// <param name="type">The media type requests</param>
        /// <param name="direction">The media direction request</param>
        /// <returns> A list of media engine devices </returns>
        public IEnumerable<MediaDeviceExImpl> GetDevices(MM_EX_MEDIA_TYPE type, MM_EX_MEDIA_DIRECTION direction)
        {
            // Only the first element's type is checked, so a collection whose first item is not a
            // device yields null even if devices follow it.
            if (MediaObjects != null && MediaObjects.FirstOrDefault() is MediaDeviceExImpl)
                return MediaObjects.OfType<MediaDeviceExImpl>().Where(d => d.MediaDeviceInfoEx.MediaType == type
                                                                  && d.MediaDeviceInfoEx.MediaDirection == direction);
            // Callers get null, not an empty sequence, for an empty or non-device collection.
            return null;
        }

        /// <summary>
        /// Verifies the provided device is in the collection
        /// </summary>
        /// <param name="name">Device Name</param>
        /// <param name="type">Media Type</param>
        /// <param name="direction">Media Direction</param>
        /// <returns>True if the device exists in the collection's list.</returns>
        public bool IsDevicePresentInCollection(MM_EX_MEDIA_TYPE type, MM_EX_MEDIA_DIRECTION direction, string name)
        {
            // Same first-element check as GetDevices; the name is matched against Description, not
            // DisplayName.
            if (MediaObjects != null && MediaObjects.FirstOrDefault() is MediaDeviceExImpl && 
                MediaObjects.OfType<MediaDeviceExImpl>().Where(d => d.MediaDeviceInfoEx.MediaType == type
                                                                  && d.MediaDeviceInfoEx.MediaDirection == direction
                                                                  && d.MediaDeviceInfoEx.Description == name).Count() > 0)
                return true;
            return false;
        }
    }
}
