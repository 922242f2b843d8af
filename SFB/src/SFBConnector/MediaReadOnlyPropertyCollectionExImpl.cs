/*
 * Looks up properties in the inherited MediaObjects. Each call filters to MediaPropertyExImpl
 * entries and matches on name or id, scanning the whole set every time.
 */
using System.Linq;
using SFB.MediaManagerEx;

namespace SFBConnector
{
    public class MediaReadOnlyPropertyCollectionExImpl : MediaCollectionExImpl, IMediaReadOnlyPropertyCollectionEx
    {
        public bool IsNamedPropertySet(string bstrPropertyName)
        {
            // The name match uses string ==, so it is case-sensitive. OfType skips entries of any
            // other type.
            var count = MediaObjects.OfType<MediaPropertyExImpl>().Where(p => p.Name == bstrPropertyName).Count();

            return count != 0;        
        }

        public bool IsPropertySet(int lPropertyId)
        {
            var count = MediaObjects.OfType<MediaPropertyExImpl>().Where(p => p.Id == lPropertyId).Count();

            return count != 0;
        }

        public IMediaPropertyEx get_NamedProperty(string bstrPropertyId)
        {
            var namedProperties = MediaObjects.OfType<MediaPropertyExImpl>().Where(p => p.Name == bstrPropertyId);

            // Returns null when nothing matches. With duplicate names, the earliest entry wins.
            if (namedProperties.Count() == 0) return null;

            return namedProperties.First();
        }

        public IMediaPropertyEx get_Property(int lPropertyId)
        {
            var properties = MediaObjects.OfType<MediaPropertyExImpl>().Where(p => p.Id == lPropertyId);

            if (properties.Count() == 0) return null;

            return properties.First();
        }
    }
}
