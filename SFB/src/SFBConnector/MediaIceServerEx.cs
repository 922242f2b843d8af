/*
 * COM-visible copy of an ICE server description. The constructor copies every property from
 * another IMediaIceServerEx, and the Addresses setter rebuilds the address list into a collection
 * owned by this object.
 */
using MediaEngine.Logging;
using System.Runtime.InteropServices;
using SFB.MediaManagerEx;

namespace SFBConnector
{
    [ComVisible(true)]
    [Guid("08B45050-8E76-4483-B274-6EE01EDABF7A")]
    class MediaIceServerEx : IMediaIceServerEx
    {
        private static Logger logger = new Logger(typeof(MediaIceServerEx));

        public MM_EX_ICE_SERVER_TYPE Type { get; set; }

        public uint Port { get; set; }

        /// <summary>
        /// null until Addresses is assigned.
        /// </summary>
        private MediaCollectionExImpl addresses;

        public IMediaCollectionEx Addresses
        {
            // Returns the stored collection itself, not a copy.
            get { return addresses; }
            set
            {
                addresses = new MediaCollectionExImpl();
                // The source collection is indexed from 1 to Count, so a Count of 2 copies entries
                // [1] and [2]. A null value throws, and later changes to the source do not show up
                // here.
                for (int i = 1; i <= value.Count; i++)
                    addresses.AddToCollection(value[i]);
            }
        }

        public string Fqdn { get; set; }

        public string Realm { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string Domain { get; set; }

        public MM_EX_ICE_SERVER_LOCATION Location { get; set; }

        public MediaIceServerEx(IMediaIceServerEx iceServer)
        {
            this.Type = iceServer.Type;
            this.Port = iceServer.Port;
            this.Addresses = iceServer.Addresses;
            this.Fqdn = iceServer.Fqdn;
            this.Realm = iceServer.Realm;
            this.UserName = iceServer.UserName;
            this.Password = iceServer.Password;
            this.Domain = iceServer.Domain;
            this.Location = iceServer.Location;
        }
    }
}
