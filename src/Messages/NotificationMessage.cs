using Messaging.Enum;

namespace Messaging.Messages
{
    /// <summary>
    /// Base of the notifications, which get no reply.
    /// </summary>
    public abstract class NotificationMessage : Message
    {
        public NotificationMessage()
        {
            Type = MessageType.Notification;
        }
    }
}
