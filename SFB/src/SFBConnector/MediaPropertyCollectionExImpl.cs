/*
 * Adds add and remove calls to the read-only property collection, creating MediaPropertyExImpl
 * entries that the inherited lookups then find by name or by id.
 */
using SFB.MediaManagerEx;

namespace SFBConnector
{
    public class MediaPropertyCollectionExImpl : MediaReadOnlyPropertyCollectionExImpl, IMediaPropertyCollectionEx
    {
        /// <summary>
        /// Sets only the name, so the new entry keeps Id 0. Adding the same name twice stores two
        /// entries, and lookups return the first one.
        /// </summary>
        public IMediaPropertyEx AddNamedProperty(string bstrPropertyName, object vValue)
        {
            var newProperty = new MediaPropertyExImpl();

            newProperty.Name = bstrPropertyName;
            newProperty.ObjectValue = vValue;

            AddToCollection(newProperty);
            return newProperty;
        }

        /// <summary>
        /// Sets only the id, so Name stays null. The entry is returned so the caller can keep a
        /// handle to it.
        /// </summary>
        public IMediaPropertyEx AddProperty(int lPropertyId, object vValue)
        {
            var newProperty = new MediaPropertyExImpl();

            newProperty.Id = lPropertyId;
            newProperty.ObjectValue = vValue;

            AddToCollection(newProperty);
            return newProperty;
        }

        /// <summary>
        /// Removes only the first entry with this name, as found by get_NamedProperty. An unknown
        /// name does nothing.
        /// </summary>
        public void RemoveNamedProperty(string bstrPropertyId)
        {
            var theProperty = get_NamedProperty(bstrPropertyId);
            if (theProperty != null)
                MediaObjects.Remove(theProperty);
        }

        /// <summary>
        /// Works like RemoveNamedProperty but matches by id, and ignores an id that isn't present.
        /// </summary>
        public void RemoveProperty(int lPropertyId)
        {
            var theProperty = get_Property(lPropertyId);
            if (theProperty != null)
                MediaObjects.Remove(theProperty);
        }
    }

}
