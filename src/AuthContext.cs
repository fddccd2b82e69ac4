using System;

namespace Messaging
{
    /// <summary>
    /// Who an accepted Auth logged in on a connection.
    /// </summary>
    public class AuthContext
    {
        public String AccountName { get; set; }

        public AuthType AuthType { get; set; }
    }
}
