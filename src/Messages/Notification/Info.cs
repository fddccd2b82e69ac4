/*
 * Notification that carries one free-text message. The constructor sets it, and DataMember
 * includes it in data contract serialization.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Messaging.Messages.Notification
{
    public class Info : NotificationMessage
    {
        public Info(String pMessage)
        {
            this.Message = pMessage;
        }

        [DataMember]
        public String Message { get; set; }
    }
}
