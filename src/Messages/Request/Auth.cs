/*
 * Authentication request that carries an account name, a token and an AuthType saying which kind
 * of party is authenticating.
 */
using System;
using System.Xml.Serialization;

namespace Messaging.Messages.Request
{
    public class Auth : RequestMessage
    {
        public String AccountName { get; set; }

        public String Token { get; set; }

        public AuthType AuthType { get; set; }

        /// <summary>
        /// This constructor leaves every property at its default, so AuthType ends up as Client
        /// (value 0).
        /// </summary>
        public Auth() { }

        /// <summary>
        /// The two-argument form always authenticates as AuthType.Client.
        /// </summary>
        public Auth(String pAccountName, String pToken)
        {
            AccountName = pAccountName;
            Token = pToken;
            AuthType = AuthType.Client;
        }

        public Auth(String pAccountName, String pToken, AuthType pAuthType)
        {
            AccountName = pAccountName;
            Token = pToken;
            AuthType = pAuthType;
        }
    }
}
