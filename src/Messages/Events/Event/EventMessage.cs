/*
 * Base for event messages; it fixes the message type to MessageType.Event for every subclass.
 */
using Messaging.Enum;

namespace Messaging.Messages.Events.Event
{
	public abstract class EventMessage : RequestMessage
	{
		public EventMessage() : base(MessageType.Event)
		{

		}
	}
}
