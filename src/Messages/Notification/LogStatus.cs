/*
 * Notification that adds no fields beyond those defined by NotificationMessage.
 */
using System.Xml.Serialization;
namespace Messaging.Messages.Notification
{
    public class LogStatus : NotificationMessage
    {
        public LogStatus()
        {
        }
    }
}
