using System;
using Messaging.Enum;

namespace Messaging.Messages
{
    /// <summary>
    /// Base of every message. Both properties have public setters so they survive the wire.
    /// </summary>
    public abstract class Message
    {
        public Guid ID { get; set; } = Guid.NewGuid();

        public MessageType Type { get; set; }
    }
}
