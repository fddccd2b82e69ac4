using System;

namespace Messaging
{
    /// <summary>
    /// Host name and port of the HTTP proxy that a connection is tunnelled through.
    /// </summary>
    public class ProxySettings
    {
        public String HostName { get; set; }

        public int Port { get; set; }
    }
}
