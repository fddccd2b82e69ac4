/*
 * Base for unsubscribe requests; it fixes the message type to MessageType.UnSubscribe for every
 * subclass.
 */
using Messaging.Enum;

namespace Messaging.Messages.Events.UnSubscribe
{
	public abstract class UnSubscribeMessage : RequestMessage
	{
		public UnSubscribeMessage() : base(MessageType.UnSubscribe)
		{

		}
	}
}
