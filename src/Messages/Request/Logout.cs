/*
 * Logout request that carries only the account name, which the constructor sets.
 */
using System;
using System.Xml.Serialization;

namespace Messaging.Messages.Request
{
    public class Logout : RequestMessage
    {
        public String AccountName { get; set; }


        public Logout(String pAccountName)
        {
            AccountName = pAccountName;
        }
    }
}
