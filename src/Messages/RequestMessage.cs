using System;
using Messaging.Enum;

namespace Messaging.Messages
{
    /// <summary>
    /// Base of every message that the sender sends to the other side to be handled.
    /// </summary>
    public abstract class RequestMessage : Message
    {
        public RequestMessage() : this(MessageType.Request)
        {
        }

        public RequestMessage(MessageType pType)
        {
            Type = pType;
        }

        public Guid TaskID { get; set; }

        /// <summary>
        /// The MessageName named like the message's class, unless a request overrides it.
        /// </summary>
        public virtual MessageName Name
        {
            get
            {
                return System.Enum.Parse<MessageName>(GetType().Name);
            }
        }
    }
}
