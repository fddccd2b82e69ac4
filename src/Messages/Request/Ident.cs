/*
 * Identification request that copies a client's ID, version, type and name from ClientInfo into
 * its location properties.
 */
using System;
using Messaging.Enum;
using System.Xml.Serialization;

namespace Messaging.Messages.Request
{
    public class Ident : RequestMessage
    {
        public String LocationID { get; set; }

        public Version LocationVersion { get; set; }

        public LocationType LocationType { get; set; }

        public String LocationName { get; set; }

        public Ident(ClientInfo pClientInfo)
        {
            // A null ClientInfo is accepted and leaves every location property at its default:
            // LocationID, LocationName and LocationVersion stay null.
            if (pClientInfo != null)
            {
                LocationID = pClientInfo.ID;
                LocationVersion = pClientInfo.Version;
                LocationType = pClientInfo.Type;
                LocationName = pClientInfo.Name;
            }
        }

    }
}
