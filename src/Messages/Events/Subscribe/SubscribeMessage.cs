/*
 * Base for subscription requests; it fixes the message type to MessageType.Subscribe for every
 * subclass.
 */
using Messaging.Enum;
namespace Messaging.Messages.Events.Subscribe
{
	public abstract class SubscribeMessage : RequestMessage
	{
		public SubscribeMessage() : base(MessageType.Subscribe)
		{

		}
	}
}
