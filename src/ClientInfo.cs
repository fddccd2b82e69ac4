using System;
using Messaging.Enum;

namespace Messaging
{
    /// <summary>
    /// Who a connection's client is: what Ident sends to the server.
    /// </summary>
    public class ClientInfo
    {
        public String ID { get; set; }

        public Version Version { get; set; }

        public LocationType Type { get; set; }

        public String Name { get; set; }
    }
}
